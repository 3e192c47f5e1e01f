/*
 * Helpers for locating slice groups and their sets. Groups are matched by connection key and
 * dimensionality, and sets are taken from a slicer query's top-level layers by dimensionality.
 * Measure filtering can wrap sets in a non-empty template, and EmptySlicer builds an empty filter
 * template for a dimensionality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Slicers
{
    public static class SlicerExtensions
    {
        public static SliceGroup GetSliceGroup(this IEnumerable<SliceGroup> sliceGroups, ICubeDefinition cubeDef, IEnumerable<string> dimensionality) => GetSliceGroup(sliceGroups, cubeDef, new Dimensionality(dimensionality));
        /// <summary>
        /// Returns the first group whose connection key and dimensionality both match, or null when
        /// none does.
        /// </summary>
        [CanBeNull]
        public static SliceGroup GetSliceGroup(this IEnumerable<SliceGroup> sliceGroups, ICubeDefinition cubeDef, Dimensionality dimensionality) => sliceGroups.FirstOrDefault(g =>
            g.ConnectionKey.Equals(cubeDef.ConnectionKey) && g.Dimensionality.Equals(dimensionality));

        public static IEnumerable<ISet> SliceGroupSets(this Pelvazo.Olap.Query.SlicerQuery query,
            Dimensionality dimensionality)
        {
            // Filtering is lazy, so the layer sets are read only when the result is enumerated.
            return query.Layers.Sets.Where(s => new Dimensionality(s.Dimensionality).Equals(dimensionality));
        }

        public static IReadOnlyList<ISet> NonEmptyOnMeasures(this IReadOnlyList<ISet> sliceGroupSets,
            IMeasureContext measureContext,
            SetList precedingSliceGroupFilters)
        {
            // With no measure filters the input list comes back unchanged. Otherwise all sets are
            // combined into one NonEmpty template, so the result holds a single element.
            var filters = measureContext.MeasureFilters(sliceGroupSets, precedingSliceGroupFilters).NullIfEmpty();
            return filters == null ? sliceGroupSets : SystemTemplate.NonEmpty(new SetList(sliceGroupSets), new SetList(filters)).ToEnumerable();
        }

        public static SetTemplateInstance EmptySlicer([NotNull] IReadOnlyList<string> dimensionality)
        {
            if (dimensionality == null)
            {
                throw new ArgumentNullException(nameof(dimensionality));
            }
            // A non-null but empty dimensionality is rejected with a localized error instead of
            // building a filter.
            if (dimensionality.None())
            {
                throw new OlapException("EmptyFilter must have dimensionality", SlicerText.Error_SlicerWithNoDimensionality, QueryText.Error_Query);
            }
            return SystemTemplate.EmptyFilter(dimensionality);
        }
    }
}
