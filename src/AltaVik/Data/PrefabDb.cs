/*
 * ScriptableObject asset, created from the Create menu, that maps string ids to prefabs;
 * PrefabData exposes its Id field through IDefinition so generic lookups can match on it.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Factory;
using Assets.Scripts.Model;
using UnityEngine;
using AltaVik.CarDrift.View;
using AltaVik.CarDrift.View.UI;

namespace AltaVik.Data
{
	[Serializable]
	public class PrefabData: IDefinition
	{
		public string Id;
		public GameObject Prefab;

		string IDefinition.Id => Id;
	}

    [CreateAssetMenu(fileName = "PrefabDb", menuName = "PrefabDb")]
    public class PrefabDb : ScriptableObject, IScriptableDatabase<PrefabData>
    {
	    public PrefabData[] PrefabData;
	    public PrefabData[] Data => PrefabData;
    }
}
