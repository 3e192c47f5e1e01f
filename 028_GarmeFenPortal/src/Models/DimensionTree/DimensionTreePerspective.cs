/*
 * Describes one perspective for the dimension tree: its id, its caption, and the names of the
 * objects it hides, grouped by object kind.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.DimensionTree
{
    [UsedInTypeScript]
    public class DimensionTreePerspective
    {
        public Guid Id { get; set; }
        public string Caption { get; set; }

        /// <summary>
        /// The presenter fills these lists with empty arrays rather than null.
        /// </summary>
        public IEnumerable<string> HiddenMeasureGroups { get; set; }
        public IEnumerable<string> HiddenMeasures { get; set; }
        public IEnumerable<string> HiddenNamedSets { get; set; }
        public IEnumerable<string> HiddenDimensions { get; set; }
        public IEnumerable<string> HiddenHierarchies { get; set; }
    }
}
