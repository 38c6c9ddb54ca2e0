// Stand-in for I2 Localization's LocalizationManager (library stand-in): English terms read from the TextAsset "I2Languages".
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public const string termsAssetName = "I2Languages";

        private static Dictionary<string, string> terms;

        /// <summary>
        /// The translation of term; the term itself when it has none. The terms file holds one
        /// "Term=Text" a line; blank lines and lines starting with '#' are skipped.
        /// </summary>
        public static string GetTranslation(string term)
        {
            if (terms == null)
                Load();

            string text;
            if (term != null && terms != null && terms.TryGetValue(term, out text))
                return text;

            return term;
        }

        private static void Load()
        {
            TextAsset asset = Resources.Load<TextAsset>(termsAssetName);
            if (asset == null)
                return;

            terms = new Dictionary<string, string>();
            foreach (string rawLine in asset.text.Split('\n'))
            {
                string line = rawLine.TrimEnd('\r');
                int separator = line.IndexOf('=');
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#") || separator <= 0)
                    continue;

                terms[line.Substring(0, separator).Trim()] = line.Substring(separator + 1);
            }
        }
    }
}
