/*
 * Decides whether a summary set must be cross-joined with extra sets so that its totals respect
 * filters on attributes that share a chain with the axis attributes. It reduces the summary set's
 * hierarchies, and the filter hierarchies not on the opposite axis, to one worst-case attribute
 * per attribute chain. The chain helper then reports which axis and filter chains conflict. The
 * filter attributes whose chain position calls for adjustment are kept. If any remain,
 * GranularityAdjustorHelper's calculated-member check runs first and may throw, and the summary
 * set is then aggregated by cross join with the adjustor set built from those attributes.
 * Otherwise the summary set is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
    public class SummarySetGranularityAdjustor : ISummarySetGranularityAdjustor
    {
        public static readonly string GranularityAdjustorToken = ":GranularityAdjustor" + QueryConstants.PelvazoToken;
        private readonly CellSetDomGenerator _cellSetDomGenerator;
        private readonly ICalculatedMembersProvider _calculatedMembersProvider;
        private readonly IAttributeChainHelper _attributeChainHelper;
        private readonly ITotalsFilterLevelFinder _levelFinder;

        public SummarySetGranularityAdjustor(CellSetDomGenerator cellSetDomGenerator, ICalculatedMembersProvider calculatedMembersProvider, IAttributeChainHelper attributeChainHelper, ITotalsFilterLevelFinder levelFinder)
        {
            _cellSetDomGenerator = cellSetDomGenerator;
            _calculatedMembersProvider = calculatedMembersProvider;
            _attributeChainHelper = attributeChainHelper;
            _levelFinder = levelFinder;
        }

        private ICubeDefinition CubeDef
        {
            get
            {
                return _cellSetDomGenerator.CubeDef;
            }
        }

        public IMdxObject AdjustGranularityIfRequired(IMdxObject summarySet, IEnumerable<string> summarySetDimensionality, Axis axis, Axis oppositeAxis)
        {
            // A null opposite axis or null dimensionality counts as empty, so every filter
            // hierarchy is considered.
            var oppositeAxisDimensionality = (oppositeAxis != null ? oppositeAxis.Dimensionality : null)  ?? Enumerable.Empty<string>();

            // Filter hierarchies that also lie on the opposite axis are left out of the
            // comparison.
            var filterDimensionalityExcludingOpposite =
                _cellSetDomGenerator.ExplodedFilterDimensionality.Except(oppositeAxisDimensionality).ToList();
            var worstCaseFilterAttributesPerChain = GetWorstCaseFilterAttributesPerChain(filterDimensionalityExcludingOpposite);

            var worstCaseAxesAttributesPerChain = GetWorstCaseAxesAttributesPerChain(summarySetDimensionality.ToList());

            var axesAttributesRequiringAdjustmentForFilter =
                GetAxesAttributesConflictingOnChainWithFilterAndRequiringAdjustment(worstCaseAxesAttributesPerChain, worstCaseFilterAttributesPerChain).Distinct().ToList();

            // This check runs before any set is built, so an exception here leaves the summary set
            // untouched.
            GranularityAdjustorHelper.ThrowIfGranularityAdjustmentRequiredAndCalculatedMembersExist(axesAttributesRequiringAdjustmentForFilter, axis, _calculatedMembersProvider);

            return !axesAttributesRequiringAdjustmentForFilter.None()
                ? DomGeneratorHelper.AggregateWithCrossJoin(new[] { summarySet }.Concat(GranularityAdjustorHelper.BuildGranularityAdjustorSet(axesAttributesRequiringAdjustmentForFilter, _cellSetDomGenerator)))
                : summarySet;
        }

        private IList<string> GetAxesAttributesConflictingOnChainWithFilterAndRequiringAdjustment(IEnumerable<AttributeAndChain> worstCaseAxesAttributesPerChain, IEnumerable<AttributeAndChain> worstCaseFilterAttributesPerChain)
        {
            return _attributeChainHelper.GetConflictingChains(
                worstCaseAxesAttributesPerChain,
                worstCaseFilterAttributesPerChain).Where(o => AxesAttributeRequiresAdjustmentForFilter(o.Item1, o.Item2)).Select(o => o.Item2.Attribute).ToList();
        }

        private static bool AxesAttributeRequiresAdjustmentForFilter(AttributeAndChain worstCaseAxesAttributesPerChain,
            AttributeAndChain worstCaseFilterAttributesPerChain)
        {
            // For attribute-hierarchy axes, adjustment is needed only when the filter index is
            // strictly greater than the axis index; for user-hierarchy axes an equal index also
            // counts. For example, with axis index 2 and filter index 2, only the user-hierarchy
            // case adjusts.
            return !worstCaseAxesAttributesPerChain.UserHierarchySourced
                ? worstCaseFilterAttributesPerChain.Index > worstCaseAxesAttributesPerChain.Index
                : worstCaseFilterAttributesPerChain.Index >= worstCaseAxesAttributesPerChain.Index;
        }

        private List<AttributeAndChain> GetWorstCaseAxesAttributesPerChain(IList<string> summarySetDimensionality)
        {
            // Attribute hierarchies expand to all of their chain pairs, while each user hierarchy
            // is first reduced per chain with HighestAttributeSelector. Both groups are then
            // merged and reduced per chain with LowestAttributeSelector.
            var worstCaseAttributesForAttributeHierarchies = summarySetDimensionality.Where(CubeDef.IsAttributeHierarchy).SelectMany(_attributeChainHelper.GetAttributeAndChainPairs);
            var worstCaseAttributesForUserHierarchies = summarySetDimensionality.Where(h => !CubeDef.IsAttributeHierarchy(h)).SelectMany(GetWorstCaseAttributesForAxesUserHierarchy);
            var worstCaseAttributesPerChain = GetWorstCaseAttributesPerChain(worstCaseAttributesForAttributeHierarchies.Concat(worstCaseAttributesForUserHierarchies), LowestAttributeSelector);
            return worstCaseAttributesPerChain;
        }

        private List<AttributeAndChain> GetWorstCaseFilterAttributesPerChain(List<string> explodedFilterDimensionality)
        {
            // An attribute-hierarchy filter contributes only when the level finder reports
            // filtered levels for it, while a user-hierarchy filter contributes the chain pairs of
            // its found levels.
            var worstCaseFilterAttributesForAttributes = explodedFilterDimensionality.Where(CubeDef.IsAttributeHierarchy).SelectMany(GetFilterAttributesAffectingGranularity).SelectMany(_attributeChainHelper.GetAttributeAndChainPairs);
            var worstCaseFilterAttributesForUserHierarchies = explodedFilterDimensionality.Where(h => !CubeDef.IsAttributeHierarchy(h)).SelectMany(GetAttributesForFilterUserHierarchy);
            var worstCaseAttributesPerChain = GetWorstCaseAttributesPerChain(worstCaseFilterAttributesForAttributes.Concat(worstCaseFilterAttributesForUserHierarchies), LowestAttributeSelector);
            return worstCaseAttributesPerChain;
        }

        private IEnumerable<string> GetFilterAttributesAffectingGranularity(string attribute)
        {
            // With no filtered levels, the attribute cannot affect granularity and is dropped.
            if (!_levelFinder.FindLevels(CubeDef, attribute, _cellSetDomGenerator.Filters).Any())
            {
                return Enumerable.Empty<string>();
            }

            IEnumerable<string> relevantAttributes = new List<string> {attribute};

            return relevantAttributes;
        }

        private List<AttributeAndChain> GetWorstCaseAttributesForAxesUserHierarchy(string userHierarchy)
        {
            return GetWorstCaseAttributesForUserHierarchy(userHierarchy, HighestAttributeSelector);
        }

        private IEnumerable<AttributeAndChain> GetAttributesForFilterUserHierarchy(string hierarchy)
        {
            var levels = _levelFinder.FindLevels(CubeDef, hierarchy, _cellSetDomGenerator.Filters);

            return _attributeChainHelper.GetAttributeAndChainPairsForLevels(levels);
        }

        private static AttributeAndChain HighestAttributeSelector(AttributeAndChain a1, AttributeAndChain a2)
        {
            // Keeps the entry with the smaller index, and ties return a2. For example, indexes 3
            // and 1 give the entry with index 1.
            return a1.Index >= a2.Index ? a2 : a1;
        }

        private static AttributeAndChain LowestAttributeSelector(AttributeAndChain a1, AttributeAndChain a2)
        {
            // Keeps the entry with the larger index, and ties return a2. For example, indexes 3
            // and 1 give the entry with index 3.
            return a1.Index <= a2.Index ? a2 : a1;
        }

        private List<AttributeAndChain> GetWorstCaseAttributesForUserHierarchy(string filterUserHierarchy, Func<AttributeAndChain, AttributeAndChain, AttributeAndChain> worstCaseIndexSelector)
        {
            var worstCaseFilterAttributesPerChain = GetWorstCaseAttributesPerChain(_attributeChainHelper.GetAttributeAndChainsPairsForHierarchy(filterUserHierarchy), worstCaseIndexSelector);
            return worstCaseFilterAttributesPerChain.ToList();
        }

        private static List<AttributeAndChain> GetWorstCaseAttributesPerChain(IEnumerable<AttributeAndChain> attributeAndChainPairs, Func<AttributeAndChain, AttributeAndChain, AttributeAndChain> worstCaseSelector)
        {
            // Grouping by chain and folding each group with the selector yields exactly one entry
            // per chain present. Empty input gives an empty list, and since groups are never
            // empty, Aggregate without a seed cannot throw.
            return attributeAndChainPairs.GroupBy(chainAndAttribute => chainAndAttribute.Chain)
                .Select(group => group.Aggregate(worstCaseSelector)).ToList();
        }
    }
}
