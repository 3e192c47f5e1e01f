using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Drillthrough
{
    internal class NumericFormulaInSetListReplacer : INumericFormulaInSetListReplacer
    {
        private IFormulaExpander m_formulaExpander;
        private IDimensionalityCalculator m_dimensionalityCalculator;
        private ICubeConnectionInfo m_cubeConnection;

        public NumericFormulaInSetListReplacer(
            IFormulaExpander formulaExpander,
            IDimensionalityCalculator dimensionalityCalculator,
            ICubeConnectionInfo cubeConnection
        )
        {
            m_formulaExpander = formulaExpander;
            m_dimensionalityCalculator = dimensionalityCalculator;
            m_cubeConnection = cubeConnection;
        }

        public void ReplaceAllFormulaContainersWithSetEquivalents(SetList filterLayer)
        {
            QueryPartTraversal.RecurseOnQueryPart(
                filterLayer,
                null,
                null,
                null,
                (qp, cpr) =>
                {
                    // Passing null for the uid filter makes every formula container in the filter
                    // layer expand.
                    return ReplaceFormulaMemberWithExpansion(qp, null, cpr);
                },
                (qp) => qp is IFormulaContainer
            );

            // Dimensionality is recalculated only after every replacement, because each expansion
            // can change it and marks its set list as not percolated.
            m_dimensionalityCalculator.CalculateDimensionality(filterLayer, m_cubeConnection);
        }

        /// <summary>
        /// Replaces formula containers in nested set lists with the set equivalent found in the filter Layer formula members.
        /// </summary>
        /// <param name="filterLayer">The filter layer to perform the replacement on.</param>
        /// <param name="filterLayerFormulaMembersToExplode">The uids of the formula members occurring as query parts in filter layer to explode
        /// in place of the containing formula.
        /// When null, all formulas are exploded.</param>
        public void ReplaceFormulaContainersWithSetEquivalents(SetList filterLayer, IEnumerable<Guid> filterLayerFormulaMembersToExplode)
        {
            QueryPartTraversal.RecurseOnQueryPart(
                filterLayer,
                null,
                null,
                null,
                (qp, cpr) =>
                {
                    return ReplaceFormulaMemberWithExpansion(qp, filterLayerFormulaMembersToExplode, cpr);
                },
                (qp) => qp is IFormulaContainer
            );

            m_dimensionalityCalculator.CalculateDimensionality(filterLayer, m_cubeConnection);
        }

        private bool ReplaceFormulaMemberWithExpansion(IQueryPart qp, IEnumerable<Guid> filterLayerFormulaMembersToExplode, bool cpr)
        {
            SetList setList = qp as SetList;

            if (setList == null)
            {
                return false;
            }

            // The sets are copied before the loop because expanding a container removes it from
            // setList.Sets and inserts the expansion, which would otherwise change the collection
            // while it is being enumerated.
            foreach (var containerSet in setList.Sets.ShallowCopy().OfType<SetComponentContainerSet>())
            {
                var formulaContainer = containerSet.Member.Value as IFormulaContainer;

                if (formulaContainer != null)
                {
                    // A null filter means every formula container is expanded, while an empty list
                    // means none is.
                    if (filterLayerFormulaMembersToExplode == null || filterLayerFormulaMembersToExplode.Contains(formulaContainer.Guid))
                    {
                        ExpandAndReplaceFormulaMember(setList, containerSet, formulaContainer);
                        // The dimensionality cached on this set list is now stale, so it is marked
                        // for recalculation by the CalculateDimensionality call at the end of the
                        // public methods.
                        setList.DimensionalityPercolated = false;
                    }
                }
            }

            // Always returns false, so the traversal never treats a set list as fully handled, and
            // nested set lists are still visited.
            return false;
        }

        private void ExpandAndReplaceFormulaMember(SetList currentSetList, SetComponentContainerSet containerSet, IFormulaContainer formulaContainer)
        {
            // The replacer passes itself to the expander, so formulas nested inside the expanded
            // formula can be replaced the same way.
            ISet expandedFormula = m_formulaExpander.ExpandFormula(formulaContainer, this);

            // The check runs before the container is removed, so a rejected expansion leaves the
            // set list unchanged.
            AssertExpandWillNotChangeTreatmentOfUnionVsIntersection(currentSetList, containerSet, formulaContainer, expandedFormula);

            // The index is taken before removal so the expansion goes into the exact position the
            // container held, keeping sibling order.
            int indexInAscendantsSets = currentSetList.Sets.IndexOf(containerSet);
            currentSetList.Sets.RemoveAt(indexInAscendantsSets);

            try
            {
                QueryBuilders.QueryPartBuilder.AddToSetListWithoutValidation(currentSetList, expandedFormula, indexInAscendantsSets);
            }
            catch (QueryBuilders.DimensionalityConflictException)
            {
                throw new FilterByCalculationException(CalculationFilterErrorCode.SetTranslationResultsInDimensionalityConflict, "Set translation of formula in numeric function results in dimensionality conflict.", formulaContainer.Guid);
            }
        }

        /// <summary>
        /// Asserts that expanding formula member will not change the union/intersection treatment of the set list.
        /// For example if
        /// [formula member] is a member in the column dimension, it will produce an empty set, which added automatically to
        /// columns will change the behavior.
        /// </summary>
        private static void AssertExpandWillNotChangeTreatmentOfUnionVsIntersection(SetList ascendantSetList, SetComponentContainerSet containerSet, IFormulaContainer formulaContainerToExpand, ISet expandedFormula)
        {
            // Siblings are every set except the container being expanded.
            var siblingsInAscendantSetList = ascendantSetList.Sets.Except(containerSet.ToEnumerable()).ToList();

            bool isConversionInSameDimensionalityAsSiblingsInAscendantSetList = siblingsInAscendantSetList.Any(s => s.SingleDimensionalityOrDefault() == formulaContainerToExpand.SingleDimensionalityOrDefault());
            bool isExpansionDifferentSingleDimensionalityToFormulaContainer = expandedFormula.SingleDimensionalityOrDefault() != formulaContainerToExpand.SingleDimensionalityOrDefault();
            // This compares all sibling dimensionality with the full dimensionality of the
            // expansion, not just its single dimensionality.
            bool doesNewDimensionalityConflictWithExistingInSingleTupleSetList = (siblingsInAscendantSetList.Dimensionality().Intersect(((IQueryPart)expandedFormula).Dimensionality)).Any();


            // Only allowed to change if it is a multi-dimensional query or if formula is the only thing in the set list:
            if (isConversionInSameDimensionalityAsSiblingsInAscendantSetList && isExpansionDifferentSingleDimensionalityToFormulaContainer ||
                !isConversionInSameDimensionalityAsSiblingsInAscendantSetList && doesNewDimensionalityConflictWithExistingInSingleTupleSetList)
            {
                throw new FilterByCalculationException(
                    CalculationFilterErrorCode.SetTranslationResultsInDimensionalityConflict,
                    "Set translation of formula in numeric function results in dimensionality conflict.",
                    ascendantSetList.Guid
                );
            }
        }

    }
}
