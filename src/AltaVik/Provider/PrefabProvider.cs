/*
 * Loads the PrefabDb asset once and returns the prefab of the first entry with a given id, or null
 * when no entry matches.
 */
using System.Linq;
using AltaVik.Data;
using UnityEngine;

namespace AltaVik.Provider
{
	public class PrefabProvider: IPrefabProvider
	{
		private readonly PrefabDb _prefabDb;

		public PrefabProvider()
		{
			_prefabDb = Resources.Load<PrefabDb>("PrefabDb");
		}
		
		public GameObject GetPrefab(string id)
		{
			var prefab = _prefabDb.Data.FirstOrDefault(x => x.Id == id);
			if (prefab!=null)
			{
				return prefab.Prefab;
			}
			return null;
		}
	}
}
