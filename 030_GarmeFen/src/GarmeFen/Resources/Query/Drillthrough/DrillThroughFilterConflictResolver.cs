/*
 * Removes filters in a drill-through filter stack that clash with formula-converted filters
 * beneath them. ResolveConflicts walks the stack from the bottom and, for each SetList, finds its
 * conflict-carrying parts and the hierarchies they declare. It then checks and prunes every
 * SetList that follows it in the reversed order. Formulas that span a conflicting hierarchy only
 * in part raise a FilterByCalculationException, as do static and non-static sets mixed on one
 * hierarchy. SetLists left with no sets are finally dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Drillthrough
{
    public class DrillThroughFilterConflictResolver : IDrillThroughFilterConflictResolver
    {
        private readonly ICubeConnectionInfo _cubeConnection;
        private readonly IDimensionalityCalculator _dimensionalityCalculator;

        public DrillThroughFilterConflictResolver(ICubeConnectionInfo cubeConnection,
            IDimensionalityCalculator dimensionalityCalculator)
        {
            _cubeConnection = cubeConnection;
            _dimensionalityCalculator = dimensionalityCalculator;
        }

        public void ResolveConflicts(List<SetList> topDownFilterStack)
        {
            // Reversing puts the bottom filter first, so each SetList is compared only against the
            // entries that follow it in this reversed order.
            var bottomUpFilterStack = topDownFilterStack.AsEnumerable().Reverse().ToArray();

            foreach (var setList in bottomUpFilterStack)
            {
                var bottomUpFilterStackSection = bottomUpFilterStack.After(setList);

                // Collects conflict carriers in this SetList and unwraps each one to the SetList
                // it holds, either directly or as a template instance's default field value;
                // anything that yields no SetList is discarded by NotNull.
                var hierarchiesWithStaticSetsForSection = setList.RecurseOnQuery(qp => IsConflictCarrier(qp), null, null, null,
                        qp => qp is ISet set ? !set.IsSimpleSetListWrapper(true) : !(qp is SetList), out _)
                    .Select(qp => GetUnderlyingListFromDimOrderWrappingQueryPart(qp))
                    .NotNull();

                foreach (var hierarchiesWithStaticAndNonstaticSets in hierarchiesWithStaticSetsForSection)
                {
                    RemoveConflictingHierarchies(bottomUpFilterStackSection.ToArray(), DimensionalityForNonStaticallyDeclaredSets(hierarchiesWithStaticAndNonstaticSets));
                }
            }

            // Pruning can strip every set from a SetList, and such empty entries are taken out of
            // the caller's list in place.
            topDownFilterStack.RemoveAll(s => s.Sets.None());
        }

        /// <summary>
        /// A part carries a conflict if it is a FormulaConversion system template. When the
        /// CellSelectionOverridesFiltersOnDrillThrough switch is on, a part with
        /// DefaultFormulaFilter precedence also counts.
        /// </summary>
        private static bool IsConflictCarrier(IQueryPart queryPart)
        {
            return queryPart.IsSystemTemplate(SystemResources.FormulaConversion)
                   || (ResourceSwitch.CellSelectionOverridesFiltersOnDrillThrough.Enabled && queryPart.GetFilterPrecedenceType() == FilterPrecedenceType.DefaultFormulaFilter);
        }

        private static SetList GetUnderlyingListFromDimOrderWrappingQueryPart(IQueryPart queryPart)
        {
            return queryPart is SetTemplateInstance sti ? sti.DefaultFieldInstanceValue as SetList : queryPart as SetList;
        }

        /// <summary>
        /// For each hierarchy except [Measures], returns null (dropped) if a SystemTotalConversion
        /// template covers it. Otherwise it inspects single-hierarchy primitive and container sets
        /// on it. With no primitive set the flag is false. With primitive sets plus a container the
        /// flag is true. With primitive sets alone the hierarchy is dropped.
        /// </summary>
        private static IReadOnlyList<HierarchyWithStaticSetInformation> DimensionalityForNonStaticallyDeclaredSets(SetList setList)
        {
            return setList.Dimensionality.Where(h => h != "[Measures]").Select(hierarchy =>
            {
                if (setList.RecurseOnQueryPart(qp => qp.IsSystemTemplate(SystemResources.SystemTotalConversion) && qp.Dimensionality.Contains(hierarchy)).Any())
                {
                    return null;
                }

                var descendants = setList.RecurseOnQueryPart(qp => (qp is IPrimitiveSet || qp is SetComponentContainerSet)
                                                                   && qp.Dimensionality.SingleOrDefaultIfMore() == hierarchy);

                if (descendants.None(qp2 => qp2 is IPrimitiveSet))
                {
                    return new HierarchyWithStaticSetInformation(hierarchy, false);
                }

                return descendants.Any(qp2 => qp2 is SetComponentContainerSet)
                    ? new HierarchyWithStaticSetInformation(hierarchy, true)
                    : null;
            }).NotNull().ToArray();
        }

        private void RemoveConflictingHierarchies(IReadOnlyList<SetList> bottomUpFilterStackSection, IReadOnlyList<HierarchyWithStaticSetInformation> hierarchiesWithStaticAndNonstaticSets)
        {
            // Only the hierarchy names are used for the formula check; the flags matter only when
            // SetLists are pruned.
            var possibleConflicts = hierarchiesWithStaticAndNonstaticSets.Select(h => h.Hierarchy).ToArray();

            //  The collection below is actually sorted relative to depth, so the deepest nodes will be processed first. 
            //  Both pre and post traverse process nodes are required.

            bottomUpFilterStackSection.RecurseOnQueryParts(null, null, qp => AssertNotAFormulaUsingConflictingHierarchy(qp, possibleConflicts),
                null, qp => qp is IFormulaContainer);

            // The callback returns false after each visit and does the pruning or dimensionality
            // update for every part it reaches.
            bottomUpFilterStackSection.RecurseOnQueryParts(null, null, null,
                (qp, cr) =>
                {
                    RemoveConflictingQueryPartsAndUpdateDimensionality(qp, hierarchiesWithStaticAndNonstaticSets);
                    return false;
                }, qp => qp is IFormulaContainer || qp is IExternalQueryPartContainer);
        }

        private static void AssertNotAFormulaUsingConflictingHierarchy(IQueryPart queryPart, IReadOnlyList<string> hierarchies)
        {
            var formulaContainer = queryPart as IFormulaContainer;

            if (formulaContainer == null)
            {
                return;
            }

            // [Measures] is excluded so a formula's measure references never count toward a
            // conflict.
            var hierarchiesWithinFormula = EveryHierarchyUsedInsideFormula(formulaContainer).Where(h => h != "[Measures]").ToArray();

            if (IsPartialConflict(hierarchies, hierarchiesWithinFormula))
            {
                throw new FilterByCalculationException(CalculationFilterErrorCode.FilterFormulaContainerPartialDimensionalityConflict, $"Filter holds a formula with a partial dimensionality conflict.", queryPart.Guid);
            }
        }

        /// <summary>
        /// True only when some, but not all, formula hierarchies conflict. With conflicts [A], a
        /// formula using [A] and [B] is partial and throws. A formula using just [A] or just [B]
        /// passes. A formula with no hierarchies also passes, since All is true over an empty list.
        /// </summary>
        private static bool IsPartialConflict(IReadOnlyList<string> hierarchies, IReadOnlyList<string> formulaHierarchies)
        {
            return !formulaHierarchies.All(h => Conflict(h.YieldToEnumerable(), hierarchies)) && !formulaHierarchies.None(h => Conflict(h.YieldToEnumerable(), hierarchies)); ;
        }

        private static IEnumerable<string> EveryHierarchyUsedInsideFormula(IFormulaContainer formulaContainer)
        {
            // Visits every part inside the formula container and unions their dimensionalities
            // without duplicates.
            return formulaContainer.YieldToEnumerable().RecurseOnQueryParts(qp => true).SelectMany(qp => qp.Dimensionality).Distinct();
        }

        private static bool Conflict(IEnumerable<string> queryPartDimensionality, IEnumerable<string> hierarchiesToCheckAgainst)
        {
            return queryPartDimensionality.Intersect(hierarchiesToCheckAgainst).Any();
        }

        private void RemoveConflictingQueryPartsAndUpdateDimensionality(IQueryPart queryPart, IReadOnlyList<HierarchyWithStaticSetInformation> hierarchiesWithStaticAndNonstaticSets)
        {
            var hierachiesInFilter = hierarchiesWithStaticAndNonstaticSets.Select(h => h.Hierarchy);

            if (queryPart is SetList setList)
            {
                // Hierarchies whose flag is true, meaning both primitive and container sets were
                // found on them in the carrier.
                var hierarchiesOnwhichWeGotNonStaticDescendants = hierarchiesWithStaticAndNonstaticSets.Where(h => h.NonStaticSetExistsOnHierarchy).Select(h => h.Hierarchy);

                if (Conflict(setList.Dimensionality, hierarchiesOnwhichWeGotNonStaticDescendants))
                {
                    throw new FilterByCalculationException(CalculationFilterErrorCode.StaticAndNonStatic, "Static and non static sets combined on same hierarchy.");
                }

                // Drops single-hierarchy sets on a conflicting hierarchy, along with sets that
                // have no dimensionality once sub-cube filters are unwrapped. Multi-hierarchy sets
                // are kept, so the check below throws if one still touches a conflicting
                // hierarchy.
                var removeCount = setList.Sets.RemoveAll(set => (set.Dimensionality.IsSingular() && Conflict(set.Dimensionality, hierachiesInFilter)) || IsEmptySet(set));
                if (removeCount > 0)
                {
                    // Clearing the flag marks the SetList's dimensionality as needing percolation
                    // again after sets were removed.
                    setList.DimensionalityPercolated = false;
                }

                if (setList.Dimensionality.Intersect(hierachiesInFilter).Any())
                {
                    throw new FilterByCalculationException(CalculationFilterErrorCode.FilterSetListPartialDimensionalityConflict, $"Filter holds a set with a partial dimensionality conflict.");
                }
            }
            else
            {
                CalculateAndPercolateDimensionality(queryPart);
            }
        }

        private static bool IsEmptySet(ISet set)
        {
            return QueryHelper.UnwrapSubCubeFilters(set).Dimensionality().None();
        }

        private void CalculateAndPercolateDimensionality(IQueryPart queryPart)
        {
            // A copy is needed because the calculator rewrites the part's dimensionality in place,
            // so the old value would otherwise be lost.
            var oldDimensionality = queryPart.Dimensionality.ShallowCopy();

            _dimensionalityCalculator.CalculateDimensionality(queryPart, _cubeConnection);

            // Percolation is reset only when the recalculated dimensionality shows a difference
            // from the copy.
            if (queryPart.Dimensionality.Difference(oldDimensionality).Any())
            {
                queryPart.DimensionalityPercolated = false;
            }
        }

        /// <summary>
        /// Pairs a hierarchy with the flag computed in DimensionalityForNonStaticallyDeclaredSets.
        /// </summary>
        private class HierarchyWithStaticSetInformation
        {
            public HierarchyWithStaticSetInformation(string hierarchy, bool nonStaticSetExistsOnHierarchy)
            {
                Hierarchy = hierarchy;
                NonStaticSetExistsOnHierarchy = nonStaticSetExistsOnHierarchy;
            }

            public string Hierarchy { get; }

            public bool NonStaticSetExistsOnHierarchy { get; }
        }
    }
}
