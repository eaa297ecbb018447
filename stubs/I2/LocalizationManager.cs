// Stand-in for I2 Localization's core (I2.Loc): languages and terms from Resources/I2Languages.json, the current language and parameters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

namespace I2.Loc
{
    public interface ILocalizationParamsManager
    {
        string GetParameterValue(string Param);
    }

    /// <summary>The languages (in file order) and the terms' texts per language of one localization file.</summary>
    public class LanguageSource
    {
        public List<string> mLanguages = new List<string>();
        public Dictionary<string, Dictionary<string, string>> mTerms = new Dictionary<string, Dictionary<string, string>>();

        internal static LanguageSource Parse(string json)
        {
            LanguageSource source = new LanguageSource();
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                foreach (JsonProperty term in doc.RootElement.EnumerateObject())
                {
                    Dictionary<string, string> texts = new Dictionary<string, string>();
                    foreach (JsonProperty text in term.Value.EnumerateObject())
                    {
                        texts[text.Name] = text.Value.GetString();
                        if (!source.mLanguages.Contains(text.Name)) source.mLanguages.Add(text.Name);
                    }
                    source.mTerms[term.Name] = texts;
                }
            }
            return source;
        }
    }

    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();

        public static event OnLocalizeCallback OnLocalizeEvent;
        public static List<LanguageSource> Sources = new List<LanguageSource>();
        public static List<ILocalizationParamsManager> ParamManagers = new List<ILocalizationParamsManager>();
        static string sCurrentLanguage;
        static bool sChangeCulture;
        static readonly Regex sParam = new Regex(@"\{\[(.*?)\]\}");

        static string FilePath { get { return Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.json"); } }

        /// <summary>(Re)loads the localization file; without one there is a single empty source.</summary>
        public static void UpdateSources()
        {
            Sources.Clear();
            if (File.Exists(FilePath)) Sources.Add(LanguageSource.Parse(File.ReadAllText(FilePath)));
            else Debug.LogWarning("I2: no " + FilePath);
            if (Sources.Count == 0) Sources.Add(new LanguageSource());
            if (sCurrentLanguage == null || !HasLanguage(sCurrentLanguage, false, false))
            {
                List<string> all = GetAllLanguages();
                sCurrentLanguage = Find(Application.systemLanguage.ToString(), false) ?? (all.Count > 0 ? all[0] : "");
            }
        }

        static void Init()
        {
            if (Sources.Count == 0) UpdateSources();
        }

        // The known language that name stands for (ignoring case and, when allowed, a region such as " (Canada)"), or null.
        static string Find(string name, bool allowDiscartingRegion)
        {
            if (name == null) return null;
            foreach (string lang in GetAllLanguages())
            {
                if (lang == name) return lang;
            }
            foreach (string lang in GetAllLanguages())
            {
                if (string.Equals(lang, name, StringComparison.OrdinalIgnoreCase)) return lang;
                if (allowDiscartingRegion && string.Equals(Region(lang), Region(name), StringComparison.OrdinalIgnoreCase)) return lang;
            }
            return null;
        }

        static string Region(string name)
        {
            int i = name.IndexOf('(');
            return (i < 0 ? name : name.Substring(0, i)).Trim();
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            Init();
            List<string> list = new List<string>();
            foreach (LanguageSource source in Sources)
            {
                foreach (string lang in source.mLanguages) if (!list.Contains(lang)) list.Add(lang);
            }
            return list;
        }

        public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
        {
            // SkipDisabled is ignored here as in GetAllLanguages, so a language that I2 would
            // treat as disabled still counts as present.
            if (Initialize) Init();
            return Find(Language, AllowDiscartingRegion) != null;
        }

        /// <summary>Setting a known language switches to it, relocalizes everything and raises OnLocalizeEvent.</summary>
        public static string CurrentLanguage
        {
            get
            {
                Init();
                return sCurrentLanguage;
            }
            set
            {
                Init();
                string lang = Find(value, true);
                if (lang == null || lang == sCurrentLanguage) return;
                // The choice lives only in this static field for the session, whereas I2 by
                // default also remembers the chosen language so that the next run starts with it.
                sCurrentLanguage = lang;
                if (sChangeCulture) SetCulture();
                LocalizeAll(true);
            }
        }

        // The culture whose English name is the current language, or null.
        static CultureInfo CurrentCulture()
        {
            foreach (CultureInfo c in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
            {
                if (c.EnglishName == CurrentLanguage) return c;
            }
            return null;
        }

        public static bool IsRight2Left
        {
            get
            {
                CultureInfo c = CurrentCulture();
                return c != null && c.TextInfo.IsRightToLeft;
            }
        }

        /// <summary>When on, each switch of language also sets the thread's culture to the language's.</summary>
        public static void EnableChangingCultureInfo(bool bEnable)
        {
            sChangeCulture = bEnable;
            if (bEnable) SetCulture();
        }

        static void SetCulture()
        {
            CultureInfo c = CurrentCulture();
            if (c == null) return;
            Thread.CurrentThread.CurrentCulture = c;
            Thread.CurrentThread.CurrentUICulture = c;
        }

        /// <summary>The term's text in the current language, else in English, else the term itself (no right-to-left language ships, so the RTL options change nothing).</summary>
        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true)
        {
            Init();
            if (Term == null) return null;
            foreach (LanguageSource source in Sources)
            {
                Dictionary<string, string> texts;
                if (!source.mTerms.TryGetValue(Term, out texts)) continue;
                string text;
                if (texts.TryGetValue(sCurrentLanguage, out text) && !string.IsNullOrEmpty(text)) return text;
                if (texts.TryGetValue("English", out text) && !string.IsNullOrEmpty(text)) return text;
            }
            return Term;
        }

        /// <summary>Replaces each {[NAME]} with the value from root's param managers, else the global ParamManagers; unknown names stay.</summary>
        public static void ApplyLocalizationParams(ref string translation, GameObject root)
        {
            if (string.IsNullOrEmpty(translation)) return;
            translation = sParam.Replace(translation, match =>
            {
                string name = match.Groups[1].Value;
                List<ILocalizationParamsManager> managers = new List<ILocalizationParamsManager>();
                if (root != null) managers.AddRange(root.GetComponents<ILocalizationParamsManager>());
                managers.AddRange(ParamManagers);
                foreach (ILocalizationParamsManager manager in managers)
                {
                    string value = manager.GetParameterValue(name);
                    if (value != null) return value;
                }
                return match.Value;
            });
        }

        /// <summary>Relocalizes every Localize in the scene, then raises OnLocalizeEvent.</summary>
        public static void LocalizeAll(bool Force = false)
        {
            foreach (Localize loc in UnityEngine.Object.FindObjectsOfType<Localize>()) loc.OnLocalize(Force);
            if (OnLocalizeEvent != null) OnLocalizeEvent();
        }
    }
}
