/*
 * Builds the slice group for a dimensionality by reusing the old group, rebuilding it from a group
 * query, or running a text search. Both public paths first check whether the available-set query
 * has any slice group sets for that dimensionality, and return an empty result if it has none.
 * Every new group is created by the factory and then takes on the old group's state.
 */
using Pelvazo.Attributes;
using System.Collections.Generic;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using System.Linq;
using Pelvazo.Olap.Query;
using Pelvazo.Collections;

namespace GarmeFen.Resources.Slicers
{
    internal class SliceGroupEvaluator
    {
        private ISliceGroupQueryEvaluator _sliceGroupQueryEvaluator;
        private ISliceGroupFactory _sliceGroupFactory;
        private ICubeDefinition _cubeDef;
        private SlicerQuery _availableSetQuery;

        public SliceGroupEvaluator(ISliceGroupQueryEvaluator sliceGroupQueryEvaluator, ISliceGroupFactory sliceGroupFactory, ICubeDefinition cubeDef, SlicerQuery availableSetQuery)
        {
            _sliceGroupQueryEvaluator = sliceGroupQueryEvaluator;
            _sliceGroupFactory = sliceGroupFactory;
            _cubeDef = cubeDef;
            _availableSetQuery = availableSetQuery;
        }

        /// <summary>
        /// When forceQuery is false, the old group instance is returned unchanged unless it is a
        /// cumulative-refresh group or one of its sets was modified.
        /// </summary>
        public SliceGroup GetGroupResult(Dimensionality dimensionality, SliceGroup oldSliceGroup, SetList precedingSliceGroupFilters, bool forceQuery)
        {
            var groupSets = _availableSetQuery.SliceGroupSets(dimensionality);
            if (groupSets.None())
                return EmptyResult(oldSliceGroup);
            if (ShouldRunGroupQuery(groupSets, oldSliceGroup, forceQuery))
                return GetGroupResultsFromQuery(dimensionality, oldSliceGroup, precedingSliceGroupFilters);
            else
                return oldSliceGroup;
        }        

        public SliceGroup GetSearchResult(Dimensionality dimensionality, SliceGroup sliceGroup, SetList precedingSliceGroupFilters, string searchText)
        {
            if (_availableSetQuery.SliceGroupSets(dimensionality).None())
                return EmptyResult(sliceGroup);
            // Unlike the group path, search never checks for modification: whenever sets exist, it
            // always runs a new query, passing along the group's IsAffectedByFilters flag.
            var queryResult = _sliceGroupQueryEvaluator.EvaluateSearchQuery(dimensionality, precedingSliceGroupFilters, searchText, sliceGroup.IsAffectedByFilters);
            return GroupResults(queryResult, sliceGroup, dimensionality);
        }

        private SliceGroup EmptyResult(SliceGroup oldSliceGroup)
        {
            // The empty result takes the old group's own dimensionality, not the one the caller
            // asked for.
            return GroupResults(SliceGroupQueryResult.Empty, oldSliceGroup, oldSliceGroup.Dimensionality);
        }

        private static bool ShouldRunGroupQuery(IEnumerable<ISet> groupSets, [NotNull] SliceGroup oldSliceGroup, bool forceQuery)
        {
            return forceQuery
                || oldSliceGroup.SliceGroupType == SliceGroupTypes.CumulativeRefresh
                || AnyGroupSetsHaveBeenModified(groupSets);
        }

        private static bool AnyGroupSetsHaveBeenModified(IEnumerable<ISet> groupSets)
        {
            // This walks every query part nested inside the sets, and Any stops at the first one
            // marked modified.
            return groupSets.RecurseOnQueryParts(qp => QueryPart.GetModified(qp)).Any();
        }

        private SliceGroup GetGroupResultsFromQuery(Dimensionality dimensionality, [NotNull] SliceGroup oldSliceGroup, SetList precedingSliceGroupFilters)
        {
            // The query also covers the old group's extra available sets, which are resolved
            // against the cube definition.
            var queryResult = _sliceGroupQueryEvaluator.EvaluateGroupQuery(dimensionality, oldSliceGroup.ExtraAvailableSets(_cubeDef), precedingSliceGroupFilters, oldSliceGroup.IsAffectedByFilters);
            return GroupResults(queryResult, oldSliceGroup, dimensionality);
        }

        private SliceGroup GroupResults(SliceGroupQueryResult queryResult, SliceGroup oldSliceGroup, Dimensionality dimensionality)
        {
            var newSliceGroup = _sliceGroupFactory.CreateNewSliceGroup(oldSliceGroup, dimensionality, queryResult);
            // State is copied after creation, so it overrides whatever the factory set up from the
            // query result.
            newSliceGroup.CopyStateFrom(oldSliceGroup);
            return newSliceGroup;
        }
    }
}
