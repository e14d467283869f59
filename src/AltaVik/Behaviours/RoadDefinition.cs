/*
 * Serializable road settings, editable in the Unity inspector as a field of another component.
 */
using UnityEngine;

namespace AltaVik.Behaviours
{
	[System.Serializable]
    public class RoadDefinition
    {
        public string Id;
        public bool TwoWay;
        public bool WithoutLeftSide;
        public bool WithoutRightSide;
    }
}
