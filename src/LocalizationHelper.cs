using System.Globalization;
using I2.Loc;

public static class LocalizationHelper
{
    private static CultureInfo _cultureInfo;

    /// <summary>
    /// The culture used for numbers shown to the player (en-US; the invariant culture where the
    /// runtime has no culture data).
    /// </summary>
    public static CultureInfo cultureInfo
    {
        get
        {
            if (_cultureInfo == null)
            {
                try { _cultureInfo = CultureInfo.GetCultureInfo("en-US"); }
                catch (CultureNotFoundException) { _cultureInfo = CultureInfo.InvariantCulture; }
            }
            return _cultureInfo;
        }
    }

    /// <summary>
    /// The term's translation, changed as modification says, then formatted with args when any
    /// are given ("CHALLENGE_RACE" with "01" gives "Challenge Race 01").
    /// </summary>
    public static string GetTermTranslation(string term, Localize.TermModification modification, params object[] args)
    {
        string text = Modify(LocalizationManager.GetTranslation(term), modification);

        if (args != null && args.Length > 0)
            text = string.Format(cultureInfo, text, args);

        return text;
    }

    public static string Modify(string text, Localize.TermModification modification)
    {
        if (string.IsNullOrEmpty(text))
            return text;

        switch (modification)
        {
            case Localize.TermModification.ToUpper:
                return text.ToUpper(cultureInfo);
            case Localize.TermModification.ToLower:
                return text.ToLower(cultureInfo);
            case Localize.TermModification.ToUpperFirst:
                string lower = text.ToLower(cultureInfo);
                return char.ToUpper(lower[0], cultureInfo) + lower.Substring(1);
            case Localize.TermModification.ToTitle:
                return cultureInfo.TextInfo.ToTitleCase(text.ToLower(cultureInfo));
            default:
                return text;
        }
    }
}
