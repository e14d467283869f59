/*
 * Stores a list in PlayerPrefs as JSON, wrapped in an object because JsonUtility serializes
 * objects, not bare lists. Stored JSON is parsed only on first access or after a write; other
 * reads are served from a cache.
 */
using System.Collections.Generic;
using UnityEngine;


namespace AltaVik.Data
{

    [System.Serializable]
    public class ListWrapper<T>
    {
        public List<T> List;

        public ListWrapper(List<T> list)
        {
            List = list;
        }
    }
    
	public class PrefsPropertyList<T>
	{
        private readonly string _key;
        private readonly List<T> _defaultValue;


		private bool _hasNewData;
		private ListWrapper<T> _cache;
		
		
		public PrefsPropertyList(string key, List<T> defaultValue)
		{
			_defaultValue = defaultValue;
			_key = key;
			_hasNewData = true;
		}

		
		
		public List<T> List
		{
			get
			{
				if (!PlayerPrefs.HasKey(_key))
				{
					// A missing key is filled with the default and flagged for parsing, so reads
					// never see an absent entry.
					PlayerPrefs.SetString(_key, JsonUtility.ToJson(new ListWrapper<T>(_defaultValue)));
					PlayerPrefs.Save();
					_hasNewData = true;
				}

				if (_hasNewData)
				{
					_cache = JsonUtility.FromJson<ListWrapper<T>>(PlayerPrefs.GetString(_key));
					_hasNewData = false;
				}

				// Returns a copy, so changes by the caller neither alter the cache nor get saved;
				// assign List to persist.
				return new List<T>(_cache.List);
			}

			set
			{
				PlayerPrefs.SetString(_key, JsonUtility.ToJson(new ListWrapper<T>(value)));
				PlayerPrefs.Save();
				_hasNewData = true;
			}
		}
    }
}
