/*
 * Exposes single PlayerPrefs keys as typed properties that write straight through to storage.
 * Reading a missing key goes through the setter first, so the default is saved then and the key
 * exists from that read on. The bool wrapper keeps its value in an int wrapper on the same key,
 * stored as 0 or 1.
 */
using UnityEngine;

namespace AltaVik.Data
{
    /// <summary>
    /// Int persisted in PlayerPrefs; the default is written on the first read, like PrefsPropertyList.
    /// </summary>
    public class PrefsPropertyInt
    {
        private readonly string _key;
        private readonly int _defaultValue;

        public PrefsPropertyInt(string key, int defaultValue)
        {
            _key = key;
            _defaultValue = defaultValue;
        }

        public int Value
        {
            get
            {
                if (!PlayerPrefs.HasKey(_key))
                {
                    Value = _defaultValue;
                }

                return PlayerPrefs.GetInt(_key);
            }
            set
            {
                PlayerPrefs.SetInt(_key, value);
                // Every assignment saves all PlayerPrefs at once, so the value is on disk as soon
                // as the setter returns.
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Bool persisted in PlayerPrefs as 0 or 1.
    /// </summary>
    public class PrefsPropertyBool
    {
        private readonly PrefsPropertyInt _value;

        public PrefsPropertyBool(string key, bool defaultValue)
        {
            _value = new PrefsPropertyInt(key, defaultValue ? 1 : 0);
        }

        public bool Value
        {
            // Any nonzero stored int reads as true, for example a 2 written by an int property on
            // the same key.
            get => _value.Value != 0;
            set => _value.Value = value ? 1 : 0;
        }
    }

    public class PrefsPropertyString
    {
        private readonly string _key;
        private readonly string _defaultValue;

        public PrefsPropertyString(string key, string defaultValue)
        {
            _key = key;
            _defaultValue = defaultValue;
        }

        public string Value
        {
            get
            {
                if (!PlayerPrefs.HasKey(_key))
                {
                    Value = _defaultValue;
                }

                return PlayerPrefs.GetString(_key);
            }
            set
            {
                PlayerPrefs.SetString(_key, value);
                PlayerPrefs.Save();
            }
        }
    }
}
