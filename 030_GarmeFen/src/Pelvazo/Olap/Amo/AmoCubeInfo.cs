/*
 * Translates the IDs of an Analysis Management Objects cube into display names. It looks up
 * dimensions and measure groups by ID in the wrapped cube's collections.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AnalysisServices;

namespace Pelvazo.Olap.Amo
{
    public class AmoCubeInfo : IAmoCubeInfo
    {
        private readonly Cube _cube;

        public AmoCubeInfo(Cube cube)
        {
            _cube = cube;
        }

        public string GetDimensionName(string id) => _cube.Dimensions[id].Name;
        public string GetMeasureGroupName(string id) => _cube.MeasureGroups[id].Name;

        public IEnumerable<string> GetMeasureGroupDimensionNames(string id)
        {
            // Cast gives typed entries for LINQ, and each name is taken from the entry's cube
            // dimension rather than from the entry itself.
            return _cube.MeasureGroups[id].Dimensions
                        .Cast<MeasureGroupDimension>()
                        .Select(mgd => mgd.CubeDimension.Name);
        }
    }
}
