using TeldaDor;

/// <summary>
/// Turns the app's language name (DBManager.Language, e.g. "Japanese") into the language code the
/// server uses ("jp"), from the parallel LocalizationClasses tables; unknown names give English.
/// </summary>
public static class LanguageTranslator
{
    public static string GetLanguageName(string language)
    {
        for (int i = 0; i < LocalizationClasses.LANGUAGE.Length; i++)
        {
            if (LocalizationClasses.LANGUAGE[i].Equals(language))
            {
                return LocalizationClasses.LANGUAGE_TAG[i];
            }
        }
        return LocalizationClasses.LANGUAGE_TAG[1];
    }
}
