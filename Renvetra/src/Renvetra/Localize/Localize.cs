/*
 * Maps each LocalizeKey to its English and Japanese text, loaded from the JSON table on the first
 * Get. SetLanguage changes which text Get returns and raises OnLanguageChanged so open labels can
 * redraw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Renvetra.Localize
{
    /// <summary>
    /// Texts by key in the current language, read once from Resources "Data/strings" (every key with
    /// its English and Japanese text). A language without a text falls back to English.
    /// </summary>
    public static class Localize
    {
        [Serializable]
        class Entry
        {
            public string key;
            public string en;
            public string jp;
        }

        [Serializable]
        class StringTable
        {
            public Entry[] strings;
        }

        /// <summary>
        /// Starts with an empty delegate so SetLanguage can invoke it while nothing has subscribed.
        /// </summary>
        public static UnityAction OnLanguageChanged = delegate { };

        static LanguageType _language = LanguageType.en;
        static Dictionary<LocalizeKey, Entry> _texts;

        public static void SetLanguage(LanguageType language)
        {
            _language = language;
            OnLanguageChanged.Invoke();
        }

        public static string Get(LocalizeKey key)
        {
            if (_texts == null)
                Load();

            // A key that is absent from the loaded table throws KeyNotFoundException.
            Entry entry = _texts[key];
            if (_language == LanguageType.jp && !string.IsNullOrEmpty(entry.jp))
                return entry.jp;
            return entry.en;
        }

        static void Load()
        {
            TextAsset file = Resources.Load("Data/strings") as TextAsset;
            StringTable table = JsonUtility.FromJson<StringTable>(file.text);
            _texts = new Dictionary<LocalizeKey, Entry>();
            foreach (Entry entry in table.strings)
            {
                // Enum.Parse throws when a key name is not a LocalizeKey member, and Add throws
                // when two entries share a key.
                _texts.Add((LocalizeKey)Enum.Parse(typeof(LocalizeKey), entry.key), entry);
            }
        }
    }
}
