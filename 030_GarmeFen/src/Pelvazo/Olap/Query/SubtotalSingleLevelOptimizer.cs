/*
 * Decides whether one hierarchy's subtotal can be written as that hierarchy's All member instead
 * of a generated aggregation, returning the parsed All member or null. The public method applies
 * its checks in order: no calculated members on the opposite axis, no attribute chain conflict
 * with other query or exploded filter hierarchies, a single Level set for the hierarchy, and the
 * system summary total template. Only then is the All member fetched and CannotOptimize applied,
 * which also vetoes on pre-aggregation, missing or custom-rollup axis hierarchies, an empty name,
 * or any measure that is not Sum or Count.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.DomGenerators;
using Pelvazo.Collections;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace Pelvazo.Olap.Query
{
    internal class SubtotalSingleLevelOptimizer : ISubtotalSingleLevelOptimizer
    {
        private CellSetDomGenerator _cellSetDomGenerator;
        private IAttributeChainHelper _attributeChainHelper;
        private Axis _axis;
        /// <summary>
        /// Supplied by the caller, and when true CannotOptimize refuses the All-member shortcut
        /// whatever the other checks say.
        /// </summary>
        private bool _hasPreAggregateOnIntersection;

        public SubtotalSingleLevelOptimizer(CellSetDomGenerator cellSetDomGenerator, IAttributeChainHelper attributeChainHelper, Axis axis, bool hasPreAggregateOnIntersection)
        {
            _cellSetDomGenerator = cellSetDomGenerator;
            _attributeChainHelper = attributeChainHelper;
            _axis = axis;
            _hasPreAggregateOnIntersection = hasPreAggregateOnIntersection;
        }

        private ICubeDefinition CubeDef => _cellSetDomGenerator.CubeDef;

        public IMdxObject GetSummaryExpressionOptimizedWithAllMember(string hierarchy, TypedTemplateInstance typedTemplateInstance)
        {
            var setForHierarchy = _axis.Sets.Sets
                .Where(s => ((IQueryPart)s).Dimensionality.SingleOrDefaultIfMore() == hierarchy)
                .ToList();

            // The && chain stops at the first failing check, so the chain conflict lookup runs
            // only when the opposite axis has no calculated members.
            if (!OppositeAxisContainsCalculatedMember(hierarchy) &&
                HierarchyDoesNotConflictOnChainWithAnotherHierarchyInQuery(hierarchy) &&
                IsSingleLevel(setForHierarchy) &&
                typedTemplateInstance.IsSystemTemplate(SystemResources.SummaryTotal))
            {
                var allMember = _cellSetDomGenerator.CubeDef.GetAllMemberUniqueName(hierarchy);
                // The All member is looked up before the veto because an empty name is one of the
                // vetoes.
                if (!CannotOptimize(allMember))
                {
                    return new UniqueNameParser().Parse(allMember);
                }
            }
            return null;
        }

        private bool OppositeAxisContainsCalculatedMember(string hierarchy)
        {
            // First throws when no axis of the analysis query contains the hierarchy, so callers
            // must pass a hierarchy that sits on some axis.
            var axis = _cellSetDomGenerator.AnalysisQuery.Axes.First(a => a.Dimensionality.Contains(hierarchy));
            var oppositeAxis = _cellSetDomGenerator.GetOppositeAxis(axis);
            // Without an opposite axis there is nothing to scan, which counts as no calculated
            // member and keeps the shortcut open.
            if (oppositeAxis == null)
                return false;

            var calculatedMembersInQuery = new TopLevelExplodableFormulaContainerFinder(_cellSetDomGenerator.Query.QueryParts.ToArray()).Visit(new[] { oppositeAxis });
            return calculatedMembersInQuery.Any();
        }

        private bool HierarchyDoesNotConflictOnChainWithAnotherHierarchyInQuery(string hierarchy)
        {
            var chainsForHierarchy = _attributeChainHelper.GetAttributeAndChainsPairsForHierarchy(hierarchy).ToList();

            // The candidates are every possible conflict hierarchy except this one, plus the
            // exploded filter hierarchies, and Union removes duplicates before their chains are
            // gathered.
            var allOtherChains = _cellSetDomGenerator
                .GetPossibleHierarchyConflicts()
                .Except(hierarchy.ToEnumerable())
                .Union(_cellSetDomGenerator.ExplodedFilterDimensionality)
                .SelectMany(_attributeChainHelper.GetAttributeAndChainsPairsForHierarchy)
                .ToList();

            var conflictingChains = _attributeChainHelper.GetConflictingChains(chainsForHierarchy, allOtherChains);
            return conflictingChains.None();
        }

        private static bool IsSingleLevel(IEnumerable<IQueryPart> queryParts)
        {
            // Only a single part that is a Level passes, and a null result fails the is test.
            var queryPart = queryParts.SingleOrDefaultIfMore();
            return queryPart is Level;
        }

        private bool CannotOptimize(string allMember)
        {
            return _hasPreAggregateOnIntersection
                || !AllHierarchiesExistInCubeDefAndAreNotCustomRollup() 
                || allMember.IsNullOrEmpty()
                || !AllMeasuresAreSumOrCountAggregated();
        }

        private bool AllHierarchiesExistInCubeDefAndAreNotCustomRollup()
        {
            // Every hierarchy on the axis is checked, not only the one being summarised, and an
            // unknown hierarchy (null) blocks the shortcut just as a custom rollup does.
            return _axis.Dimensionality
                .Select(h => _cellSetDomGenerator.CubeDef.GetHierarchy(h))
                .All(h => h != null && !h.HasCustomRollup);
        }

        private bool AllMeasuresAreSumOrCountAggregated()
        {
            // Each Measure part adds its own info and each MeasureGroup part adds all of its
            // measures. An unresolved measure (null) or any other aggregator blocks the shortcut,
            // while a query with no measures passes because All over an empty sequence is true.
            return _cellSetDomGenerator.Query.RecurseOnQuery(measuresPredicate => measuresPredicate is Measure || measuresPredicate is MeasureGroup)
                .SelectMany(this.GetMeasureInfos)
                .All(m => m != null && (m.AggregatorType == MeasureAggregator.Count || m.AggregatorType == MeasureAggregator.Sum));
        }

        /// <summary>
        /// Yields one looked-up measure for a Measure part, every measure of the group for a
        /// MeasureGroup part, and nothing for other parts.
        /// </summary>
        private IEnumerable<IPelvazoMeasure> GetMeasureInfos(IQueryPart qp)
        {
            var measure = qp as Measure;
            if (measure != null)
            {
                yield return CubeDef.GetMeasure(measure.UniqueName);
            }

            var measureGroup = qp as MeasureGroup;
            if (measureGroup != null)
            {
                foreach (var measureInfo in CubeDef.GetMeasureGroupMeasures(measureGroup.MeasureGroupName))
                {
                    yield return measureInfo;
                }
            }
        }
    }
}
