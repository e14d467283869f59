using AltaVik.Structuries;
using UnityEngine;

namespace AltaVik.CarDrift.Structuries
{
    /// <summary>
    /// A multiplier that falls back to its base value by one unit per second of game time.
    /// </summary>
    public class Multiplier
    {
        private readonly float _baseValue;
        private float _value;

        public Multiplier(float baseValue)
        {
            _baseValue = baseValue;
            _value = baseValue;
        }

        public void Update(TimeData timeData)
        {
            _value = Mathf.MoveTowards(_value, _baseValue, timeData.DeltaTime);
        }
    }
}
