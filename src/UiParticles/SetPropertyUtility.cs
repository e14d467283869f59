/*
 * Change-detecting setters: each compares the stored value with the new one, writes through the
 * ref only when they differ, and returns whether it wrote, so callers can skip follow-up work when
 * nothing changed.
 */
using System;
using UnityEngine;

namespace UiParticles
{
    internal static class SetPropertyUtility
    {
        public static bool SetColor(ref Color currentValue, Color newValue)
        {
            // Exact float comparison per channel: (1,0,0,1) against (1,0,0,1) returns false and
            // leaves the value alone, while any channel difference, however small, assigns.
            if (currentValue.r == newValue.r
                && currentValue.g == newValue.g
                && currentValue.b == newValue.b
                && currentValue.a == newValue.a)
                return false;

            currentValue = newValue;

            return true;
        }

        public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
        {
            // A struct without an Equals override falls back to field-by-field value equality
            // here.
            if (currentValue.Equals(newValue))
            {
                return false;
            }

            currentValue = newValue;

            return true;
        }

        public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
        {
            // Two nulls count as equal; a null current value with a non-null new value fails both
            // checks and is assigned.
            if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
            {
                return false;
            }

            currentValue = newValue;

            return true;
        }
    }
}
