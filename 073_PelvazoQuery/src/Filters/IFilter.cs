using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query.Filters
{
    /// <summary>
    /// A filter covering one or more hierarchies.
    /// </summary>
    public interface IFilter
    {
        /// <summary>
        /// Hierarchies this filter is on
        /// </summary>
        IEnumerable<string> Dimensionality { get; }

        /// <summary>
        /// Determines the precedence when combined with other filters.
        /// </summary>
        FilterPrecedenceType FilterPrecedenceType { get; }

        /// <summary>
        /// Settable, so the group can be changed after the filter is built.
        /// </summary>
        Guid VisibilityGroup { get; set; }

        /// <summary>
        /// Hierarchy unique name to be filtered of the caption in the cube.
        /// </summary>
        IEnumerable<string> ComponentCaptions(string hierarchy, ICubeDefinition cubeDefinition, ICubeConnectionInfo connection);

        /// <summary>
        /// Regular sets, kept apart from the slicer sets.
        /// </summary>
        SetList Sets { get; }

        SetList SlicerSets { get; }

        IReadOnlyList<ISliceGroup> SliceGroups { get; }

        /// <summary>
        /// When true, the filter needs a time context to be applied.
        /// </summary>
        bool RequiresTimeContext { get; }
    }

    /// <summary>
    /// A group of slices sharing one dimensionality.
    /// </summary>
    public interface ISliceGroup
    {
        Dimensionality Dimensionality { get; }
    }
}
