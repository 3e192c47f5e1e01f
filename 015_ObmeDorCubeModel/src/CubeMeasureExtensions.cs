/*
 * Sends a cube measure to one of two callbacks by its concrete type and returns that callback's
 * result.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.CubeModel
{
    public static class CubeMeasureExtensions
    {
        public static T Match<T>(this ICubeMeasure cubeMeasure,
            [InstantHandle] Func<CountMeasure, T> count,
            [InstantHandle] Func<CColumnMeasure, T> column)
        {
            // Any other measure type throws ArgumentOutOfRangeException, and so does null, because
            // null matches neither type pattern.
            return cubeMeasure switch
            {
                CountMeasure countMeasure => count(countMeasure),
                CColumnMeasure columnMeasure => column(columnMeasure),
                _ => throw new ArgumentOutOfRangeException(nameof(cubeMeasure))
            };
        }
    }
}
