// Stand-in for I2 Localization's LocalizationManager: current language (kept for the next start), term translation (the term itself when no table is loaded), {[PARAM]} substitution and the OnLocalizeEvent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();

        public static event OnLocalizeCallback OnLocalizeEvent;

        private static readonly List<string> Languages = new List<string> { "English", "French" };

        /// <summary>Loaded translations: language, then term, then text. Nothing loads one in the stand-in, so terms translate to themselves.</summary>
        private static readonly Dictionary<string, Dictionary<string, string>> Translations = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>Enabled Localize components, re-localized when the language changes.</summary>
        private static readonly List<Localize> ActiveLocalizes = new List<Localize>();

        /// <summary>Where the plug-in keeps the chosen language for the next start (PlayerPrefs' "I2 Language"): a file of the data folder.</summary>
        private static string StoredLanguage => Path.Combine(UnityEngine.Application.persistentDataPath, "I2Language.txt");

        private static string currentLanguage = (File.Exists(StoredLanguage) ? FindLanguage(File.ReadAllText(StoredLanguage)) : null) ?? "English";

        /// <summary>Setting a known language (different from the current one) re-localizes the Localize components and raises OnLocalizeEvent; unknown languages are ignored.</summary>
        public static string CurrentLanguage
        {
            get
            {
                return currentLanguage;
            }
            set
            {
                string language = FindLanguage(value);
                if (language == null || language == currentLanguage)
                {
                    return;
                }
                currentLanguage = language;
                File.WriteAllText(StoredLanguage, language);
                foreach (Localize localize in ActiveLocalizes.ToArray())
                {
                    localize.OnLocalize();
                }
                OnLocalizeEvent?.Invoke();
            }
        }

        public static bool HasLanguage(string Language)
        {
            return FindLanguage(Language) != null;
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            return new List<string>(Languages);
        }

        public static string GetTranslation(string Term)
        {
            if (Term == null)
            {
                return null;
            }
            if (Translations.TryGetValue(currentLanguage, out Dictionary<string, string> table) && table.TryGetValue(Term, out string translation))
            {
                return translation;
            }
            return Term;
        }

        /// <summary>Replaces each {[NAME]} token whose NAME is a key of parameters by its value; true if any was replaced.</summary>
        public static bool ApplyLocalizationParams(ref string translation, Dictionary<string, object> parameters, bool allowLocalizedParameters = true)
        {
            if (translation == null || parameters == null)
            {
                return false;
            }
            bool replaced = false;
            StringBuilder result = new StringBuilder();
            int index = 0;
            while (index < translation.Length)
            {
                int open = translation.IndexOf("{[", index, StringComparison.Ordinal);
                int close = open < 0 ? -1 : translation.IndexOf("]}", open + 2, StringComparison.Ordinal);
                if (close < 0)
                {
                    break;
                }
                string name = translation.Substring(open + 2, close - open - 2);
                result.Append(translation, index, open - index);
                if (parameters.TryGetValue(name, out object value) && value != null)
                {
                    string text = value.ToString();
                    if (allowLocalizedParameters && Translations.TryGetValue(currentLanguage, out Dictionary<string, string> table) && table.TryGetValue(text, out string localized))
                    {
                        text = localized;
                    }
                    result.Append(text);
                    replaced = true;
                }
                else
                {
                    result.Append(translation, open, close + 2 - open);
                }
                index = close + 2;
            }
            if (!replaced)
            {
                return false;
            }
            result.Append(translation, index, translation.Length - index);
            translation = result.ToString();
            return true;
        }

        internal static void Register(Localize localize)
        {
            if (!ActiveLocalizes.Contains(localize))
            {
                ActiveLocalizes.Add(localize);
            }
        }

        internal static void Unregister(Localize localize)
        {
            ActiveLocalizes.Remove(localize);
        }

        /// <summary>The known language matching the name exactly, ignoring case, or ignoring a region such as "English (Canada)".</summary>
        private static string FindLanguage(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            foreach (string language in Languages)
            {
                if (string.Equals(language, name, StringComparison.OrdinalIgnoreCase))
                {
                    return language;
                }
            }
            int region = name.IndexOf(" (", StringComparison.Ordinal);
            if (region > 0)
            {
                return FindLanguage(name.Substring(0, region));
            }
            return null;
        }
    }
}
