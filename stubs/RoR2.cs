/*
 * Stand-in for the game's language table (RoR2.Language): one Language per name, each keeping its
 * own strings. SetCurrentLanguage stands for the game's language setting.
 */
using System.Collections.Generic;

namespace RoR2
{
    public class Language
    {
        private static readonly Dictionary<string, Language> Languages = new Dictionary<string, Language>();

        private readonly string _name;
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        private Language(string name)
        {
            _name = name;
        }

        public static Language currentLanguage { get; private set; }

        public static string currentLanguageName => currentLanguage?._name;

        public static void SetCurrentLanguage(string language)
        {
            if (!Languages.TryGetValue(language, out var found))
                Languages[language] = found = new Language(language);
            currentLanguage = found;
        }

        public void SetStringByToken(string token, string localizedString)
        {
            _strings[token] = localizedString;
        }

        public static string GetString(string token)
        {
            return currentLanguage != null && currentLanguage._strings.TryGetValue(token, out var s) ? s : token;
        }
    }
}
