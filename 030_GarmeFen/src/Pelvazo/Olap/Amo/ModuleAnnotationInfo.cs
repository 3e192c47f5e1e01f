/*
 * Holds one module's name and its dimension, measure group and measure-group dimension names. It
 * answers membership questions by set lookup.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Olap.Amo
{
    public class ModuleAnnotationInfo : IModuleAnnotationInfo
    {
        private readonly string _name;
        private readonly bool _showInDimensionBrowser;
        /// <summary>
        /// The sets use the default string comparer, so lookups are case-sensitive and duplicate
        /// names collapse.
        /// </summary>
        private readonly HashSet<string> _dimensions;
        private readonly HashSet<string> _measureGroups;
        private readonly HashSet<string> _measureGroupDimensions;

        public ModuleAnnotationInfo(string name,
                                    IEnumerable<string> dimensions,
                                    IEnumerable<string> measureGroups,
                                    IEnumerable<string> measureGroupDimensions,
                                    bool showInDimensionBrowser)
        {
            _name = name;
            _showInDimensionBrowser = showInDimensionBrowser;
            // Building the sets enumerates each input once at this point. Lazy queries passed in,
            // such as the factory's ID-to-name lookups, therefore run here, and later lookups are
            // cheap.
            _dimensions = dimensions.ToHashSet();
            _measureGroups = measureGroups.ToHashSet();
            _measureGroupDimensions = measureGroupDimensions.ToHashSet();
        }

        public string Name => _name;
        public bool ShowInDimensionBrowser => _showInDimensionBrowser;

        public bool HasDimension(string dimension) => _dimensions.Contains(dimension);
        public bool HasMeasureGroup(string measureGroup) => _measureGroups.Contains(measureGroup);
        public bool HasMeasureGroupDimension(string dimension) => _measureGroupDimensions.Contains(dimension);
    }
}
