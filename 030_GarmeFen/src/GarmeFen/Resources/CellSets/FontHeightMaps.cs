/*
 * Holds six fixed lookup tables, each mapping the decimal keys 1 through 20 plus 7.5 to integer
 * heights inside a FontHeightMap, and picks one of them from a font family name. FindFontHeightMap
 * lowercases the name and tests it for substrings in a fixed order. It returns the first table
 * that matches, and _verdanaBold when none do. The tables are built once with the class and shared
 * by every caller.
 */
#nullable disable
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Resources.CellSets
{
    public static class FontHeightMaps
    {
        /// <summary>
        /// Fallback table for any family name that matches none of the substrings. The 7.5m entry
        /// sits between 7 and 8 and needs the decimal key type to be an exact key. In every table
        /// the values never fall as the keys rise.
        /// </summary>
        private static readonly FontHeightMap _verdanaBold = new FontHeightMap(new Dictionary<decimal, int>
        {
            { 1,  2 },
            { 2,  4 },
            { 3,  5 },
            { 4,  6 },
            { 5,  8 },
            { 6,  10 },
            { 7,  12 },
            { 7.5m, 12 },
            { 8,  13 },
            { 9,  14 },
            { 10, 16 },
            { 11, 18 },
            { 12, 18 },
            { 13, 20 },
            { 14, 23 },
            { 15, 25 },
            { 16, 25 },
            { 17, 28 },
            { 18, 29 },
            { 19, 31 },
            { 20, 32 }
        });

        /// <summary>
        /// Chosen for any name containing "arial". That test runs first, so this table wins even
        /// when the same name also holds a later substring.
        /// </summary>
        private static readonly FontHeightMap _arialBold = new FontHeightMap(new Dictionary<decimal, int>
        {
            { 1,  2 },
            { 2,  4 },
            { 3,  5 },
            { 4,  6 },
            { 5,  7 },
            { 6,  10 },
            { 7,  11 },
            { 7.5m, 12 },
            { 8,  14 },
            { 9,  15 },
            { 10, 16 },
            { 11, 18 },
            { 12, 19 },
            { 13, 19 },
            { 14, 22 },
            { 15, 24 },
            { 16, 24 },
            { 17, 27 },
            { 18, 29 },
            { 19, 30 },
            { 20, 32 }
        });

        private static readonly FontHeightMap _timesNewRomanBold = new FontHeightMap(new Dictionary<decimal, int>
        {
            { 1,  2 },
            { 2,  4 },
            { 3,  5 },
            { 4,  5 },
            { 5,  8 },
            { 6,  11 },
            { 7,  12 },
            { 7.5m, 12 },
            { 8,  13 },
            { 9,  15 },
            { 10, 15 },
            { 11, 17 },
            { 12, 19 },
            { 13, 19 },
            { 14, 22 },
            { 15, 23 },
            { 16, 24 },
            { 17, 25 },
            { 18, 26 },
            { 19, 29 },
            { 20, 31 }
        });

        /// <summary>
        /// Matched only on the full phrase "ms sans serif"; a name holding just "sans serif" falls
        /// through to _verdanaBold.
        /// </summary>
        private static readonly FontHeightMap _msSansSerifBold = new FontHeightMap(new Dictionary<decimal, int>
        {
            { 1,  2 },
            { 2,  4 },
            { 3,  5 },
            { 4,  6 },
            { 5,  7 },
            { 6,  9 },
            { 7,  12 },
            { 7.5m, 13 },
            { 8,  13 },
            { 9,  15 },
            { 10, 16 },
            { 11, 18 },
            { 12, 20 },
            { 13, 20 },
            { 14, 24 },
            { 15, 25 },
            { 16, 25 },
            { 17, 29 },
            { 18, 29 },
            { 19, 29 },
            { 20, 31 }
        });

        /// <summary>
        /// Unlike the other tables, this one starts at 3 for key 1, and keys 1 and 2 share that
        /// value.
        /// </summary>
        private static readonly FontHeightMap _courierBold = new FontHeightMap(new Dictionary<decimal, int>
        {
            { 1,  3 },
            { 2,  3 },
            { 3,  4 },
            { 4,  6 },
            { 5,  8 },
            { 6,  11 },
            { 7,  12 },
            { 7.5m, 13 },
            { 8,  14 },
            { 9,  16 },
            { 10, 16 },
            { 11, 17 },
            { 12, 18 },
            { 13, 20 },
            { 14, 22 },
            { 15, 23 },
            { 16, 23 },
            { 17, 27 },
            { 18, 27 },
            { 19, 29 },
            { 20, 31 }
        });

        private static readonly FontHeightMap _tahomaBold = new FontHeightMap(new Dictionary<decimal, int>
        {
            { 1,  2 },
            { 2,  4 },
            { 3,  5 },
            { 4,  6 },
            { 5,  8 },
            { 6,  10 },
            { 7,  11 },
            { 7.5m, 12},
            { 8,  13 },
            { 9,  14 },
            { 10, 16 },
            { 11, 18 },
            { 12, 19 },
            { 13, 21 },
            { 14, 23 },
            { 15, 24 },
            { 16, 25 },
            { 17, 28 },
            { 18, 29 },
            { 19, 30 },
            { 20, 33 }
        });

        /// <summary>
        /// Requires a non-null fontFamily, since ToLowerInvariant is called on it directly.
        /// Matching is by substring, so "Courier New" returns _courierBold.
        /// </summary>
        public static FontHeightMap FindFontHeightMap(string fontFamily)
        {
            // Lowercasing with invariant rules lets "COURIER" and "Courier" both hit the lowercase
            // literals below, because Contains is an ordinal, case-sensitive test.
            var fontFamilyLower = fontFamily.ToLowerInvariant();
            if (fontFamilyLower.Contains("arial"))
            {
                return _arialBold;
            }
            if (fontFamilyLower.Contains("times new roman"))
            {
                return _timesNewRomanBold;
            }
            if (fontFamilyLower.Contains("ms sans serif"))
            {
                return _msSansSerifBold;
            }
            if (fontFamilyLower.Contains("courier"))
            {
                return _courierBold;
            }
            if (fontFamilyLower.Contains("tahoma"))
            {
                return _tahomaBold;
            }
            // Default branch: a name such as "monospace" contains none of the five substrings and
            // gets this table.
            return _verdanaBold;
        }
    }
}
