/*
 * Loads the "Localization" CSV from Resources once at construction and picks the column whose
 * header matches the system language. It fills a key-to-text dictionary from that column;
 * GetLocalized then looks keys up, and the last constructed instance is exposed statically.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AltaVik.Localization
{
    public class LocalizationProvider: ILocalizationProvider
    {
        public static LocalizationProvider Instance;
        
        private Dictionary<string, string> _dictionary = new Dictionary<string, string>();
        /// <summary>
        /// Languages that read from another column: Ukrainian uses the Russian texts.
        /// </summary>
        private Dictionary<SystemLanguage, SystemLanguage> _castDic = new Dictionary<SystemLanguage, SystemLanguage>  
        {
            {SystemLanguage.Ukrainian, SystemLanguage.Russian},
        };
        
        public LocalizationProvider()
        {
            var csvFile = Resources.Load<TextAsset>("Localization");
            // The header ends at the first '\n'; a trailing '\r' is trimmed from its columns below.
            var endHeader = csvFile.text.Substring(0, csvFile.text.IndexOf('\n'));
            var header = endHeader.Split(',');
            var language = UnityEngine.Application.systemLanguage;
            if (_castDic.ContainsKey(language))
            {
                language = _castDic[language];
            }
            // Column 1 is the fallback when no header matches the language.
            var languageIndex = 1;
            for (var i = 1; i < header.Length; i++)
            {
                var column = header[i].Trim();
                if (column == language.ToString())
                {
                    languageIndex = i;
                    Debug.Log("Current language is " + column);
                    break;
                }
            }

            // The header row is processed like any other, so its first cell also becomes a key.
            // Rows with too few columns are skipped, and later duplicate keys overwrite earlier
            // ones.
            var records = csvFile.text.Split('\n');
            foreach (var record in records)
            {
                var keyValue = record.Split(',');
                if (keyValue.Length <= languageIndex)
                {
                    continue;
                }
                // Trim also removes the '\r' of CRLF line endings from the value; the key is used
                // as split.
                _dictionary[keyValue[0]] = keyValue[languageIndex].Trim();
            }
            // Set only after loading completes.
            Instance = this;
        }

        public string GetLocalized(string key)
        {
            if (_dictionary.ContainsKey(key))
            {
                return _dictionary[key];
            }

            // A missing key is logged and the message itself is returned, so the gap shows on
            // screen instead of throwing.
            var error = $"Key {key} not found";
            Debug.LogError(error);
            return error;
        }
    }
}
