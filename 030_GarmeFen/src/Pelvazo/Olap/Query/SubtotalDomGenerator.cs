/*
 * Builds the MDX that adds subtotals to one query axis: the axis set with a summary set per
 * hierarchy, the Filter conditions for expanded and collapsed tuples, and the calculated subtotal
 * members declared in the WITH clause. The set is built by recursing through a queue of the axis's
 * hierarchy names. Each level cross-joins its extracted set with the result for the remaining
 * hierarchies, then concatenates its own summary set. Subtotal member names and expressions come
 * from the first template instance marked SummaryOverLeaves, so the axis must have one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query.QueryParts;
using GarmeFen.Resources.Query.DomGenerators;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Utilities;
using Member = Pelvazo.Mdx.MdxClass.Member;
using Tuple = Pelvazo.Mdx.MdxClass.Tuple;

namespace Pelvazo.Olap.Query
{
    public partial class SubtotalDomGenerator
    {
        private CellSetDomGenerator _cellSetDomGenerator;
        /// <summary>
        /// MDX of the whole axis; every per-hierarchy set is extracted from it.
        /// </summary>
        private IMdxObject _axisMdx;
        private Axis _axis;
        private ISubtotalSummaryExpressionGenerator _subtotalSummaryExpressionGenerator;

        public SubtotalDomGenerator(CellSetDomGenerator cellSetDomGenerator, IMdxObject axisMdx, Axis axis, 
            ISubtotalSummaryExpressionGenerator subtotalSummaryExpressionGenerator)
        {
            _cellSetDomGenerator = cellSetDomGenerator;
            _axisMdx = axisMdx;
            _axis = axis;
            _subtotalSummaryExpressionGenerator = subtotalSummaryExpressionGenerator;
        }

        /// <summary>
        /// Appends the first hierarchy's summary set, the outermost total, after the result set. It
        /// is skipped when Measures sits anywhere but last, or when that hierarchy is suppressed.
        /// Example: with [A],[B],[Measures], only [A],[B] are checked, so the [A] summary is
        /// appended.
        /// </summary>
        private IMdxObject AppendOuterMostHierarchyPostFilteringForPerformance(IMdxObject resultSet)
        {
            if (_axis.Dimensionality.Take(_axis.Dimensionality.Count - 1).Any(h => h == "[Measures]"))
            {
                return resultSet;
            }
            else
            {
                string firstHierarchy = _axis.Dimensionality.First();

                if (!(SubTotalHelper.IsSuppressedHierarchy(firstHierarchy, _axis)))
                {
                    resultSet = DomGeneratorHelper.AggregateWithConcat(resultSet, ApplyReferenceTemplates(GetSummarySet(firstHierarchy)));
                }

                return resultSet;
            }
        }

        private IMdxObject ApplyReferenceTemplatesExceptAxisNullFilter(IMdxObject axisWithSubtotals)
        {
            return ApplyReferenceTemplatesButForExclusions(axisWithSubtotals, SystemResources.Except, SystemResources.AxisNullFilter);
        }

        private IMdxObject ApplyReferenceTemplates(IMdxObject axisWithSubtotals)
        {
            return ApplyReferenceTemplatesButForExclusions(axisWithSubtotals, SystemResources.Except);
        }

        /// <summary>
        /// Wraps the set in clones of the axis's pre-summary templates, leaving out any whose
        /// resource id is listed, and gives each clone a new Guid. The Select is deferred, so
        /// clones are made each time the sequence is enumerated.
        /// </summary>
        private IMdxObject ApplyReferenceTemplatesButForExclusions(IMdxObject axisWithSubtotals, params Guid[] templateExclusions)
        {
            IEnumerable<TypedTemplateInstance> newPreSummaryTemplatesWithAnyExclusionsApplied = 
                CellSetDomGenerator.PreSummaryTemplates(_axis).Where(t => !templateExclusions.Contains(t.TemplateResource.Id))
                    .Select(ti =>
                    {
                        var clonedTemplate = QueryPart.Clone(ti);
                        clonedTemplate.Guid = Guid.NewGuid();
                        return clonedTemplate;
                    });

            return _cellSetDomGenerator.WrapAxisInReferenceTemplates(axisWithSubtotals, newPreSummaryTemplatesWithAnyExclusionsApplied, _axis);
        }

        /// <summary>
        /// The queue is consumed by Dequeue as the recursion goes deeper, so it cannot be reused
        /// afterwards.
        /// </summary>
        private MdxSet GenerateResultSet(Queue<string> hierarchyQueue, bool outerMostHierarchy)
        {
            IEnumerable<IMdxObject> hierarchyParts = HierarchyParts(hierarchyQueue, outerMostHierarchy);
            return DomGeneratorHelper.AggregateWithConcat(hierarchyParts);
        }

        /// <summary>
        /// Yields up to two parts for the dequeued hierarchy. The first is its detail set, unless
        /// the hierarchy is completely collapsed. The second is its summary set, but only when the
        /// position of Measures allows it, the hierarchy is not suppressed, it does not come after
        /// a conflicting chain's nadir, and it is not the outermost level. The outermost summary is
        /// added separately by AppendOuterMostHierarchyPostFilteringForPerformance.
        /// </summary>
        private IEnumerable<IMdxObject> HierarchyParts(Queue<string> hierarchyQueue, bool outerMostHierarchy)
        {
            string hierarchy = hierarchyQueue.Dequeue();
            if (!IsHierarchyCompletelyCollapsed(hierarchy))
            {
                yield return DomGeneratorHelper.AggregateWithCrossJoin(NonSummaryParts(hierarchy, hierarchyQueue));
            }
            if (SubTotalHelper.ShouldIncludeSummaryBasedOnMeasuresPositionInAxis(_axis, hierarchy) &&
                !SubTotalHelper.IsSuppressedHierarchy(hierarchy, _axis) &&
                !_subtotalSummaryExpressionGenerator.IsAfterNadirForAnyConflictingChainsInAxis(hierarchy) &&
                !outerMostHierarchy)
            {
                yield return GetSummarySet(hierarchy);
            }
        }

        /// <summary>
        /// Example: with axis [A],[B],[C], [B] collapsed and no expanded tuple over exactly [A],
        /// the detail set of [B] is dropped. The first hierarchy always keeps its detail set.
        /// </summary>
        private bool IsHierarchyCompletelyCollapsed(string hierarchy)
        {
            return _axis.CollapsedHierarchies.Any(ch => ch.UniqueName == hierarchy) &&
                    ExpansionsAtHierarchyLevel(hierarchy).None() &&
                    hierarchy != _axis.Dimensionality.FirstOrDefault(); 
        }

        /// <summary>
        /// Yields the extracted set for this hierarchy, then the recursive result for the remaining
        /// hierarchies; the caller cross-joins them, so deeper hierarchies end up inner.
        /// </summary>
        private IEnumerable<IMdxObject> NonSummaryParts(string hierarchy, Queue<string> remainingHierarchies)
        {
            yield return ExtractHierarchySet(hierarchy);
            if (remainingHierarchies.Any())
                yield return GenerateResultSet(remainingHierarchies, false);
        }

        /// <summary>
        /// When Measures is last, the subtotal tuple is cross-joined with the measures set, so each
        /// measure gets a subtotal cell.
        /// </summary>
        private IMdxObject GetSummarySet(string hierarchy)
        {
            Tuple summaryTuple = GetSummaryTuple(hierarchy);
            if (_axis.Dimensionality.Last() == "[Measures]")
            {
                IMdxObject measuresExtracted = DomGeneratorHelper.AggregateWithCrossJoin(summaryTuple, ExtractHierarchySet(_axis.Dimensionality.Last()));
                return MdxDom.ToMdxSet(measuresExtracted);
            }
            return MdxDom.ToMdxSet(summaryTuple);
        }

        private IMdxObject ExtractHierarchySet(string hierarchy)
        {
            return WrapInHierarchyToPreventSsasBugWhereinExtractThenCrossJoinCorruptsOrderingAsFoundAgainstSql2014(
                    DomGeneratorHelper.MdxExtract(_axisMdx, hierarchy), 
                    hierarchy);
        }

        static private IMdxObject WrapInHierarchyToPreventSsasBugWhereinExtractThenCrossJoinCorruptsOrderingAsFoundAgainstSql2014(IMdxObject extractedHierarchySet, string hierarchy)
        {
            if (hierarchy == "[Measures]")
                return extractedHierarchySet;
            else
            {
                var hierarchyFunction = new MdxFunction(FunctionName.Hierarchy).Parameter(extractedHierarchySet);
                return hierarchyFunction;
            }
        }

        /// <summary>
        /// Declares the WITH-clause subtotal member for a hierarchy, using the first
        /// SummaryOverLeaves template for its expression, name and calculation order.
        /// </summary>
        private void GenerateSubtotalMember(string hierarchy)
        {
            var template = _axis.TemplateInstances.First(t => t.TemplateInstance.SummaryOverLeaves);
            
            IMdxObject extractedHierarchySet = ExtractHierarchySet(hierarchy);
            IMdxObject summaryExpression = _subtotalSummaryExpressionGenerator.GetSummaryExpression(hierarchy, template, extractedHierarchySet);
            var calculationOrder = template.TemplateInstance.CalculationOrder;
            if (IsMdxNull(summaryExpression))
                calculationOrder--;//otherwise we end up in a situation where null summaries are declared ahead of the measure summary when the query is set to show all columns
            _cellSetDomGenerator.DeclareSummaryInWith(
                BuildSubtotalMemberUniqueName(hierarchy),
                _axis,
                template,
                summaryExpression,
                calculationOrder);
        }

        static private bool IsMdxNull(IMdxObject o)
        {
            return o.IfIs<MdxString>(s => s.String == MdxDom.Null.String);
        }

        /// <summary>
        /// Example: for axis [A],[B],[C] and hierarchy [C], this keeps the expanded tuples whose
        /// dimensionality is exactly [A],[B].
        /// </summary>
        private List<IPelvazoTuple> ExpansionsAtHierarchyLevel(string hierarchy)
        {
            var precedingHierarchies = _axis.Dimensionality.Before(hierarchy);

            return _axis.ExpandsList.Where(tuple => tuple.Dimensionality.AreEqual(precedingHierarchies)).ToList();
        }

        /// <summary>
        /// With no expand or collapse conditions, the set is returned as it is, without any Filter
        /// call.
        /// </summary>
        private IMdxObject ApplyExpandCollapseFilters(IMdxObject set)
        {
            IEnumerable<IMdxObject> expandCollapseExpressions = ExpandCollapseExpressions();
            if (!expandCollapseExpressions.Any())
                return set;
            return MdxDom.ToMdxSet(new MdxFunction(FunctionName.Filter).Parameter(set)
                .Parameter(DomGeneratorHelper.AggregateWithAnd(expandCollapseExpressions)));
        }

        public static Operation CurrentMemberIsSummary(string hierarchy, Member subtotalUniqueName)
        {
            return CurrentMemberFilter(hierarchy, subtotalUniqueName);
        }

        /// <summary>
        /// ANDs all collapsed-hierarchy and collapsed-tuple conditions into one expression. When
        /// there are none it returns an empty sequence, so ApplyExpandCollapseFilters adds no
        /// Filter.
        /// </summary>
        private IEnumerable<IMdxObject> ExpandCollapseExpressions()
        {
            var filters = (CollapsedHierarchyAndExpandedTupleFilters().Concat(CollapsedTupleFilters())).NullIfEmpty();
            if (filters != null)
                return new[] { DomGeneratorHelper.AggregateWithAnd(filters) };
            return Array.Empty<IMdxObject>();
        }

        /// <summary>
        /// Goes through the collapsed hierarchies in axis order and ORs each one's conditions. A
        /// hierarchy with no matching expansions gives an empty sequence and is dropped.
        /// </summary>
        private IEnumerable<IMdxObject> CollapsedHierarchyAndExpandedTupleFilters()
        {
            return _axis.Dimensionality
                .Where(d => _axis.CollapsedHierarchies.Any(h => h.UniqueName == d))
                .Select(hierarchy => CollapsedHierarchyAndExpandedTupleFilters(hierarchy).NullIfEmpty())
                .NotNull()
                .Select(DomGeneratorHelper.AggregateWithOr);
        }

        /// <summary>
        /// For a collapsed hierarchy, a row passes if its current member is the subtotal member, or
        /// if it lies under one of the expanded tuples. With no expansions this yields nothing.
        /// </summary>
        private IEnumerable<IMdxObject> CollapsedHierarchyAndExpandedTupleFilters(string hierarchy)
        {
            var expandedTuples = ExpansionsAtHierarchyLevel(hierarchy);

            if (expandedTuples.None())
                yield break;

            {
                var mdxObject = CurrentMemberFilter(hierarchy, BuildSubtotalMemberUniqueName(hierarchy));
                yield return mdxObject;
            }

            {
                foreach (var mdxObject in expandedTuples.Select(CurrentTupleFilter))
                {
                    yield return mdxObject;
                }
            }
        }

        /// <summary>
        /// Keeps only collapsed tuples whose dimensionality is a proper prefix of the axis, so a
        /// next hierarchy exists. Example: for axis [A],[B],[C], tuples over [A] or [A],[B] are
        /// kept, but not tuples over all three.
        /// </summary>
        private IEnumerable<IMdxObject> CollapsedTupleFilters()
        {
            return _axis.CollapsesList
                .Where(tuple => _axis.Dimensionality.StartsWith(tuple.Dimensionality) && 
                    !_axis.Dimensionality.AreEqual(tuple.Dimensionality))
                .Select(BuildTupleCollapseFilter);
        }

        /// <summary>
        /// A row passes if it is outside the collapsed tuple. Inside the tuple, only the next
        /// hierarchy's subtotal row passes: NOT tuple OR (tuple AND next is summary).
        /// </summary>
        private IMdxObject BuildTupleCollapseFilter(IPelvazoTuple tuple)
        {
            return DomGeneratorHelper.AggregateWithOr(CurrentMemberNotTuple(tuple), IsSummaryForTuple(tuple));
        }

        private static IMdxObject CurrentMemberNotTuple(IPelvazoTuple tuple)
        {
            return DomGeneratorHelper.NotOperation(CurrentTupleFilter(tuple));
        }

        private IMdxObject IsSummaryForTuple(IPelvazoTuple tuple)
        {
            return DomGeneratorHelper.AggregateWithAnd(CurrentTupleFilter(tuple), NextHierarchyMemberIsSummary(tuple));
        }

        private Operation NextHierarchyMemberIsSummary(IPelvazoTuple tuple)
        {
            // The hierarchy right after the tuple's last one; the prefix check in
            // CollapsedTupleFilters ensures there is one.
            var nextHierarchy = _axis.Dimensionality.After(tuple.Dimensionality.Last()).First();
            return CurrentMemberIsSummary(nextHierarchy, BuildSubtotalMemberUniqueName(nextHierarchy));
        }

        /// <summary>
        /// Uses the same first SummaryOverLeaves template as GenerateSubtotalMember, so the filters
        /// name the same member that is declared.
        /// </summary>
        private Member BuildSubtotalMemberUniqueName(string hierarchy)
        {
            var template = _axis.TemplateInstances.First(ti => ti.TemplateInstance.SummaryOverLeaves);
            return CellSetDomGenerator.BuildSummaryUniqueName(template, _axis, hierarchy);
        }

        /// <summary>
        /// One IS test per member, ANDed, so the tuple matches only when every member is current.
        /// </summary>
        private static IMdxObject CurrentTupleFilter(IPelvazoTuple tuple)
        {
            return DomGeneratorHelper.AggregateWithAnd(tuple.Members.Cast<PelvazoMember>().Select(CurrentMemberFilter));
        }

        private static Operation CurrentMemberFilter(PelvazoMember member)
        {
            var uniqueNameParser = new UniqueNameParser();
            var mdxMember = uniqueNameParser.Parse(member.UniqueName);

            return CurrentMemberFilter(member.Hierarchy, mdxMember);
        }

        private static Operation CurrentMemberFilter(string hierarchy, IMdxObject member)
        {
            return new Operation().Is(
                DomGeneratorHelper.BuildCurrentMember(hierarchy), 
                member);
        }
    }
}
