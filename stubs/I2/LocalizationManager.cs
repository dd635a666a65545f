// Stand-in for I2 Localization's LocalizationManager and language source (namespace I2.Loc), reading I2Languages.csv beside the program (stubs/I2).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public interface ILocalizationParamsManager
    {
        string GetParameterValue(string Param);
    }

    public class LanguageSource
    {
        readonly List<string> languages = new List<string>();
        readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();

        // Columns: Key,Type,Desc, then one a language; RFC-4180 quoting.
        public LanguageSource(string csv)
        {
            var rows = ParseCsv(csv);
            languages.AddRange(rows[0].Skip(3));
            foreach (var row in rows.Skip(1))
                if (row[0].Length > 0)
                    terms[row[0]] = Enumerable.Range(0, languages.Count).Select(i => i + 3 < row.Count ? row[i + 3] : "").ToArray();
        }

        public List<string> GetLanguages() { return new List<string>(languages); }

        // A term with no text in that language falls back to the first language.
        public bool TryGetTranslation(string term, string language, out string translation)
        {
            translation = null;
            string[] texts;
            if (term == null || !terms.TryGetValue(term, out texts)) return false;
            int index = languages.IndexOf(language);
            translation = index >= 0 && texts[index].Length > 0 ? texts[index] : texts[0];
            return true;
        }

        static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    row.Add(field.ToString());
                    field.Clear();
                    rows.Add(row);
                    row = new List<string>();
                }
                else field.Append(c);
            }
            if (field.Length > 0 || row.Count > 0) { row.Add(field.ToString()); rows.Add(row); }
            return rows;
        }
    }

    public static class LocalizationManager
    {
        public static readonly List<LanguageSource> Sources = new List<LanguageSource>();
        public static readonly List<ILocalizationParamsManager> ParamManagers = new List<ILocalizationParamsManager>();
        public static event Action OnLocalizeEvent;
        public static CultureInfo CurrentCulture { get; private set; }
        public static bool IsRight2Left { get; private set; }

        static readonly CultureInfo startCulture = CultureInfo.CurrentCulture;
        static string language;
        static bool initialized, changeCultureInfo;

        static LocalizationManager()
        {
            Engine.Resetting += () =>
            {
                ParamManagers.Clear();
                Localize.all.Clear();
                OnLocalizeEvent = null;
                Sources.Clear();
                initialized = changeCultureInfo = false;
                language = null;
                CultureInfo.CurrentCulture = startCulture;
            };
        }

        static void InitializeIfNeeded()
        {
            if (initialized) return;
            initialized = true;
            if (Sources.Count == 0) UpdateSources();
            var languages = GetAllLanguages();
            // Starts in the first language the sources list, where I2 would first try the saved or
            // device language.
            SetLanguage(languages.Count > 0 ? languages[0] : null);
        }

        public static void UpdateSources()
        {
            Sources.Clear();
            // Terms come only from a CSV file beside the program, not from language source assets
            // in the project as in I2.
            var path = Path.Combine(AppContext.BaseDirectory, "I2Languages.csv");
            if (File.Exists(path)) Sources.Add(new LanguageSource(File.ReadAllText(path)));
        }

        public static string CurrentLanguage
        {
            get { InitializeIfNeeded(); return language; }
            set
            {
                InitializeIfNeeded();
                var supported = GetSupportedLanguage(value);
                if (supported == null || supported == language) return;
                SetLanguage(supported);
                LocalizeAll(true);
            }
        }

        static void SetLanguage(string name)
        {
            language = name;
            var culture = CultureInfo.GetCultures(CultureTypes.NeutralCultures).FirstOrDefault(c => c.EnglishName == name);
            CurrentCulture = culture == null ? CultureInfo.InvariantCulture : CultureInfo.CreateSpecificCulture(culture.Name);
            IsRight2Left = CurrentCulture.TextInfo.IsRightToLeft;
            if (changeCultureInfo) CultureInfo.CurrentCulture = CurrentCulture;
        }

        public static void EnableChangingCultureInfo(bool bEnable)
        {
            if (!changeCultureInfo && bEnable)
            {
                InitializeIfNeeded();
                CultureInfo.CurrentCulture = CurrentCulture;
            }
            changeCultureInfo = bEnable;
        }

        /// <summary>
        /// SkipDisabled is ignored, so every listed language is returned.
        /// </summary>
        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            if (Sources.Count == 0) UpdateSources();
            return Sources.SelectMany(s => s.GetLanguages()).Distinct().ToList();
        }

        /// <summary>
        /// Initialize and SkipDisabled are ignored here.
        /// </summary>
        public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
        {
            return GetSupportedLanguage(Language, AllowDiscartingRegion) != null;
        }

        // The exact name, or else the same language without its region ("English (Canada)").
        static string GetSupportedLanguage(string name, bool allowDiscardingRegion = true)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var languages = GetAllLanguages();
            if (languages.Contains(name)) return name;
            if (!allowDiscardingRegion) return null;
            return languages.FirstOrDefault(l => WithoutRegion(l) == WithoutRegion(name));
        }

        static string WithoutRegion(string name)
        {
            int i = name.IndexOfAny("(/\\[,{".ToCharArray());
            return i < 0 ? name : name.Substring(0, i).Trim();
        }

        /// <summary>
        /// The right-to-left arguments are ignored: no right-to-left fixing is applied to the text,
        /// which I2 does for such languages when FixForRTL is set.
        /// </summary>
        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true)
        {
            InitializeIfNeeded();
            string translation;
            foreach (var source in Sources)
                if (source.TryGetTranslation(Term, language, out translation)) return translation;
            return null;
        }

        // Fills each {[NAME]} from the Localize component's own parameter managers, then the
        // global ones; names nobody knows stay as they are.
        public static void ApplyLocalizationParams(ref string translation, Localize localizeCmp)
        {
            if (translation == null) return;
            int start = 0, open;
            while ((open = translation.IndexOf("{[", start, StringComparison.Ordinal)) >= 0)
            {
                int close = translation.IndexOf("]}", open, StringComparison.Ordinal);
                if (close < 0) break;
                var value = GetParameterValue(translation.Substring(open + 2, close - open - 2), localizeCmp);
                if (value == null) { start = close + 2; continue; }
                translation = translation.Substring(0, open) + value + translation.Substring(close + 2);
                start = open + value.Length;
            }
        }

        static string GetParameterValue(string name, Localize localizeCmp)
        {
            var managers = localizeCmp == null ? Enumerable.Empty<ILocalizationParamsManager>()
                : localizeCmp.GetComponents<MonoBehaviour>().OfType<ILocalizationParamsManager>();
            return managers.Concat(ParamManagers.ToArray()).Select(m => m.GetParameterValue(name)).FirstOrDefault(v => v != null);
        }

        public static void LocalizeAll(bool Force = false)
        {
            Localize.all.RemoveAll(l => l == null);
            foreach (var l in Localize.all.ToArray()) l.OnLocalize(Force);
            if (OnLocalizeEvent != null) OnLocalizeEvent();
        }
    }
}
