/*
 * Formats an integer with an SI suffix by scaling it to the nearest lower power of 1000.
 */
using System;
using UnityEngine;


namespace AltaVik.Data
{
    public static class TextHelper
    {
        private static readonly char[] IncPrefixes = new[] { 'k', 'M', 'G', 'T', 'P', 'E', 'Z', 'Y' };
        private static readonly char[] DecPrefixes = new[] { 'm', 'μ', 'n', 'p', 'f', 'a', 'z', 'y' };

        public static string ToSi(this int d, string format = null)
        {
            if (d == 0)
                return "0";
            
            // Example: 1500 gives log10 about 3.18, exponent 1, num 1.5 and prefix 'k', so "1.5k";
            // 999 gives exponent 0 and no prefix. The sign stays with d, so -2500000 gives
            // "-2.5M".
            var exponent = (int)Math.Floor(Math.Log10(Math.Abs(d)) / 3);
            var num = d * Math.Pow(1000, -exponent);

            char? prefix = null;
            switch (Math.Sign(exponent))
            {
                case 1: prefix = IncPrefixes[exponent - 1]; break;
                case -1: prefix = DecPrefixes[-exponent - 1]; break;
            }

            return num.ToString(format) + prefix;
        }
    }

}
