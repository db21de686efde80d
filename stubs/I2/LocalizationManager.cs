// Stand-in for I2 Localization (I2.Loc): the languages and terms are read from data/localization.json,
//   { "languages": [ { "name": "English", "code": "en" }, ... ],
//     "terms": { "MainMenu.StartGame": { "en": "Start Game", "fr": "..." }, ... } }
// The first language is the current one until SetLanguageAndCode. ApplyJAFix and ApplyFRFix are
// the game's own additions to I2 that its callers need; here they pass the text through.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        sealed class Source
        {
            public List<Language> languages = new List<Language>();
            public Dictionary<string, Dictionary<string, string>> terms = new Dictionary<string, Dictionary<string, string>>();
        }

        sealed class Language
        {
            public string name;
            public string code;
        }

        static readonly string[] rightToLeftCodes = { "ar", "fa", "he", "ur" };
        static Source source;
        static string currentCode;
        static bool changingCultureInfo;

        static Source Data
        {
            get
            {
                if (source != null) return source;
                string file = Path.Combine(Assets.DataRoot, "localization.json");
                source = File.Exists(file) ? JsonConvert.DeserializeObject<Source>(File.ReadAllText(file)) : new Source();
                return source;
            }
        }

        public static string CurrentLanguageCode => currentCode ?? Data.languages.FirstOrDefault()?.code ?? "";

        public static bool IsRight2Left => rightToLeftCodes.Contains(CurrentLanguageCode.Split('-')[0]);

        /// <summary>The term's text in the current language, null when the term has none.</summary>
        public static string GetTranslation(string Term, bool firstLanguageIfMissing = false, int maxCharacters = 0)
        {
            if (Term == null || !Data.terms.TryGetValue(Term, out Dictionary<string, string> texts)) return null;
            texts.TryGetValue(CurrentLanguageCode, out string text);
            if (string.IsNullOrEmpty(text) && firstLanguageIfMissing && Data.languages.Count > 0) texts.TryGetValue(Data.languages[0].code, out text);
            return text != null && IsRight2Left ? ApplyRTLfix(text, maxCharacters, true) : text;
        }

        /// <summary>
        /// Puts right-to-left text in display order for a left-to-right renderer: each line reversed,
        /// runs of digits kept in reading order when ignoreNumbers; lines wrapped at maxCharacters.
        /// </summary>
        public static string ApplyRTLfix(string line, int maxCharacters, bool ignoreNumbers)
        {
            var lines = new List<string>();
            foreach (string paragraph in line.Split('\n'))
            {
                if (maxCharacters <= 0)
                {
                    lines.Add(paragraph);
                    continue;
                }
                var current = new StringBuilder();
                foreach (string word in paragraph.Split(' '))
                {
                    if (current.Length > 0 && current.Length + 1 + word.Length > maxCharacters)
                    {
                        lines.Add(current.ToString());
                        current.Clear();
                    }
                    current.Append(current.Length > 0 ? " " : "").Append(word);
                }
                lines.Add(current.ToString());
            }
            return string.Join("\n", lines.Select(l => Reverse(l, ignoreNumbers)));
        }

        static string Reverse(string text, bool keepNumbers)
        {
            var result = new StringBuilder();
            for (int i = text.Length - 1; i >= 0; i--)
            {
                if (!keepNumbers || !char.IsDigit(text[i]))
                {
                    result.Append(text[i]);
                    continue;
                }
                int end = i;
                while (i > 0 && char.IsDigit(text[i - 1])) i--;
                result.Append(text, i, end - i + 1);
            }
            return result.ToString();
        }

        public static string ApplyJAFix(string text) => text;

        public static string ApplyFRFix(string text) => text;

        /// <summary>The name of the language with the code; without exactMatch, "en-US" also finds "en".</summary>
        public static string GetLanguageFromCode(string Code, bool exactMatch = true)
        {
            Language found = Data.languages.FirstOrDefault(l => string.Equals(l.code, Code, StringComparison.OrdinalIgnoreCase));
            if (found == null && !exactMatch && Code != null) found = Data.languages.FirstOrDefault(l => string.Equals(l.code, Code.Split('-')[0], StringComparison.OrdinalIgnoreCase));
            return found?.name;
        }

        public static string GetLanguageCode(string Language) => Data.languages.FirstOrDefault(l => l.name == Language)?.code ?? "";

        public static List<string> GetAllLanguages(bool SkipDisabled = true) => Data.languages.Select(l => l.name).ToList();

        /// <summary>Held: the process's culture is not changed.</summary>
        public static void EnableChangingCultureInfo(bool bEnable) => changingCultureInfo = bEnable;

        /// <summary>Makes the language current and localizes the enabled Localize components again.</summary>
        public static void SetLanguageAndCode(string LanguageName, string LanguageCode, bool RemoveRegion = true, bool Force = false)
        {
            if (currentCode == LanguageCode && !Force) return;
            currentCode = LanguageCode;
            foreach (Localize localize in UnityEngine.Object.FindObjectsOfType<Localize>()) localize.Apply();
        }
    }
}
