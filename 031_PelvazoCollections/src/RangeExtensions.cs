using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Collections
{
    public static class RangeExtensions
    {
        /// <summary>
        /// The whole numbers from the range's start to its end, both included (SupportedApiVersions
        /// lists API versions from it); empty when the end is below the start.
        /// </summary>
        public static IEnumerable<int> AsEnumerable(this Range range)
        {
            return Enumerable.Range(range.Start.Value, Math.Max(0, range.End.Value - range.Start.Value + 1));
        }
    }
}
