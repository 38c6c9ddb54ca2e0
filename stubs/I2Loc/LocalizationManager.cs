// Stand-in for I2 Localization's LocalizationManager: English terms read from the TextAsset "I2Languages".
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static Dictionary<string, string> terms;

        // The term's translation, else the term. The file holds "Term=Text" lines; blank and '#' lines are skipped.
        public static string GetTranslation(string term)
        {
            if (terms == null) Load();
            string text;
            return term != null && terms != null && terms.TryGetValue(term, out text) ? text : term;
        }

        static void Load()
        {
            TextAsset asset = Resources.Load<TextAsset>("I2Languages");
            if (asset == null) return;
            terms = new Dictionary<string, string>();
            foreach (string raw in asset.text.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                int eq = line.IndexOf('=');
                if (eq > 0 && !line.TrimStart().StartsWith("#")) terms[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
            }
        }
    }
}
