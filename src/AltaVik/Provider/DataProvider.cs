/*
 * Generic lookup over a ScriptableObject database loaded from Resources by path, returning one
 * entry by id or the whole array.
 */
using System.Linq;
using Assets.Scripts.Model;
using AltaVik.Data;
using UnityEngine;

namespace AltaVik.Provider
{
	public class DataProvider<TScriptable, TData> 
		where TScriptable : ScriptableObject, IScriptableDatabase<TData> 
		where TData : class, IDefinition
	{
		private readonly TScriptable _db;

		public DataProvider(string id)
		{
			_db = Resources.Load<TScriptable>(id);
		}

		public TData GetData(string id)
		{
			// Linear scan; the first match wins, and null is returned when none matches.
			return _db.Data.FirstOrDefault(x => x.Id == id);
		}

		public TData[] GetData()
		{
			return _db.Data;
		} 
	}
}
