// SmartLocalization (LanguageManager, SmartCultureInfo): working replacement reading its languages and strings from Resources/Localization.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
        public string nativeName;

        public SmartCultureInfo(string languageCode, string nativeName)
        {
            this.languageCode = languageCode;
            this.nativeName = nativeName;
        }
    }

    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    // Files in Resources/Localization:
    //   Languages.txt            one "code=native name" line per supported language, the first is the default
    //   <code>.txt               one "KEY=value" line per string of that language ('#' lines and blank lines skipped)
    //   Textures/<code>/<key>.png the localized image of that key (GetTexture)
    // The manager lives on a hidden GameObject, so it goes with the scene as the other objects do.
    public class LanguageManager : MonoBehaviour
    {
        const string Folder = "Localization/";

        static LanguageManager instance;

        public ChangeLanguageEventHandler OnChangeLanguage;

        List<SmartCultureInfo> supportedLanguages;
        Dictionary<string, string> textValues = new Dictionary<string, string>();

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("LanguageManager");
                    instance = go.AddComponent<LanguageManager>();
                    // The manager is an ordinary scene object, so once a scene load destroys it
                    // the == test above holds again and the next call builds a fresh manager; that
                    // manager loads the first language of Languages.txt, so any earlier
                    // ChangeLanguage and OnChangeLanguage subscribers are lost.
                    instance.Load();
                }
                return instance;
            }
        }

        void Load()
        {
            supportedLanguages = new List<SmartCultureInfo>();
            foreach (var pair in ReadPairs(Folder + "Languages"))
                supportedLanguages.Add(new SmartCultureInfo(pair.Key, pair.Value));

            if (supportedLanguages.Count > 0)
                LoadLanguage(supportedLanguages[0]);
        }

        public List<SmartCultureInfo> GetSupportedLanguages()
        {
            return new List<SmartCultureInfo>(supportedLanguages);
        }

        // The device's UI culture when a file exists for its language, otherwise null.
        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            var culture = CultureInfo.CurrentUICulture;
            var found = Find(culture.Name);
            if (found == null)
                found = Find(culture.TwoLetterISOLanguageName);
            return found;
        }

        public void ChangeLanguage(string languageCode)
        {
            var culture = Find(languageCode);
            if (culture == null)
            {
                EngineHost.Print("SmartLocalization: language not supported: " + languageCode);
                return;
            }
            LoadLanguage(culture);
            if (OnChangeLanguage != null)
                OnChangeLanguage(this);
        }

        // The string of the key in the loaded language, null when the key is missing.
        public string GetTextValue(string key)
        {
            string value;
            if (key != null && textValues.TryGetValue(key, out value))
                return value;
            EngineHost.Print("SmartLocalization: missing key " + key);
            return null;
        }

        public Texture2D GetTexture(string key)
        {
            return Resources.Load<Texture2D>(Folder + "Textures/" + CurrentlyLoadedCulture.languageCode + "/" + key);
        }

        SmartCultureInfo Find(string languageCode)
        {
            if (string.IsNullOrEmpty(languageCode))
                return null;
            return supportedLanguages.Find(l => string.Equals(l.languageCode, languageCode, StringComparison.OrdinalIgnoreCase));
        }

        void LoadLanguage(SmartCultureInfo culture)
        {
            var values = new Dictionary<string, string>();
            foreach (var pair in ReadPairs(Folder + culture.languageCode))
                values[pair.Key] = pair.Value;
            textValues = values;
            CurrentlyLoadedCulture = culture;
        }

        static List<KeyValuePair<string, string>> ReadPairs(string resourcePath)
        {
            var pairs = new List<KeyValuePair<string, string>>();
            var asset = Resources.Load<TextAsset>(resourcePath);
            if (asset == null)
            {
                EngineHost.Print("SmartLocalization: missing resource " + resourcePath);
                return pairs;
            }
            foreach (var raw in asset.text.Split('\n'))
            {
                var line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                    continue;
                int eq = line.IndexOf('=');
                if (eq <= 0)
                    continue;
                // Key and value split at the first '=', so the value keeps any later '=' and its
                // own spaces, and a written backslash-n becomes a line break; a line that starts
                // with '=' has no key and is skipped.
                pairs.Add(new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Replace("\\n", "\n")));
            }
            return pairs;
        }
    }
}
