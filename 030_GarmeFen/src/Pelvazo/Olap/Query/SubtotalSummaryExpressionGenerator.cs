/*
 * Builds the MDX summary expression for one hierarchy's subtotal on an axis, taking the opposite
 * axis into account. GetSummaryExpression first tries the single-level optimizer's All-member
 * shortcut. Otherwise it declares a named summary-over-leaves set for the hierarchy, stores it in
 * _extractedHierarchySets, and returns an expression only when
 * IsNadirForAnyConflictingChainsInAxis holds, or MdxDom.Null if it does not. For such a hierarchy,
 * the related hierarchies before it on the axis decide between a single aggregation and a CASE
 * that tests which one currently shows its summary. Every aggregated set passes through the
 * granularity adjustor before the cell-set generator turns it into MDX.
 */
using Autofac.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Member = Pelvazo.Mdx.MdxClass.Member;
using Pelvazo.Text;

namespace Pelvazo.Olap.Query
{
    /* Subtotal Summary Expression Generator is responsible to generate the case when statement for the summary dom expression 
     * after a matched summary expression is found on the opposite axis. 
     * For example for the last hierarchy(y) on an axis: 
     *
     * For the last hierachy(y) on axis 
     * when( 
     *	abc = summary and
     *	y = summary
     * then
     *  based on SummaryOverLeaves
     *		some kind of aggregation(Crossjoin etc) over (x.x.x, y.y)
     *	based on SummaryAggregate
     * 		some kind of aggregation(Crossjoin etc) over (x, y.y)	
     * }
     * else
     * 	 some kind of aggregation(Crossjoin etc) over (x, y)
     *			
     */

    public partial class SubtotalSummaryExpressionGenerator : ISubtotalSummaryExpressionGenerator
    {
        /// <summary>
        /// This suffix follows the trimmed hierarchy name in every extract set name, so
        /// GetHierarchySet and the opposite-axis CASE both refer to the same declared set.
        /// </summary>
        public static readonly string SummaryExtractSet = "SummaryExtractSet" + QueryConstants.PelvazoToken;

        private CellSetDomGenerator _cellSetDomGenerator;
        private IAttributeChainHelper _attributeChainHelper;
        private ISummarySetGranularityAdjustor _summarySetGranularityAdjustor;
        private Axis _axis;
        private Axis _oppositeAxis;
        private ISubtotalSingleLevelOptimizer _subtotalSingleLevelOptimizer;

        /// <summary>
        /// Maps each processed hierarchy to the name of its declared extract set. Reprocessing a
        /// hierarchy overwrites its entry, and the indexer lookups below throw for any hierarchy
        /// that has no entry.
        /// </summary>
        private readonly Dictionary<string, Member> _extractedHierarchySets;

        public SubtotalSummaryExpressionGenerator(CellSetDomGenerator cellSetDomGenerator, IAttributeChainHelper attributeChainHelper, ISummarySetGranularityAdjustor summarySetGranularityAdjustor, Axis axis, Axis oppositeAxis, ISubtotalSingleLevelOptimizer subtotalSingleLevelOptimizer)
        {
            _cellSetDomGenerator = cellSetDomGenerator;
            _attributeChainHelper = attributeChainHelper;
            _summarySetGranularityAdjustor = summarySetGranularityAdjustor;
            _axis = axis;
            _oppositeAxis = oppositeAxis;
            _subtotalSingleLevelOptimizer = subtotalSingleLevelOptimizer;

            _extractedHierarchySets = new Dictionary<string, Member>();
        }

        public IMdxObject GetSummaryExpression(string hierarchy, TypedTemplateInstance typedTemplateInstance, IMdxObject hierarchyExtractSet)
        {
            // A non-null optimizer result returns at once, so no extract set is declared or stored
            // for this hierarchy.
            var mdxObject = _subtotalSingleLevelOptimizer.GetSummaryExpressionOptimizedWithAllMember(hierarchy, typedTemplateInstance);
            if (mdxObject != null)
            {
                return mdxObject;
            }

            // The set is stored even when the result is MdxDom.Null, because the expression for a
            // later hierarchy in the same chain reads it from the dictionary.
            _extractedHierarchySets[hierarchy] = GetHierarchySet(hierarchy, hierarchyExtractSet);

            return IsNadirForAnyConflictingChainsInAxis(hierarchy) 
                ? GetSummaryExpressionForHierarchyHoldingAttributeChainNadir(hierarchy, typedTemplateInstance) 
                : MdxDom.Null;
        }

        private Member GetHierarchySet(string hierarchy, IMdxObject hierarchyExtractSet)
        {
            // The summary-over-leaves set is restricted to this one hierarchy and declared as a
            // named set, and only its name is returned, so the expressions below reference the
            // declaration instead of repeating the set.
            var hierarchySetName = GetHierarchyExtractSetUniqueName(hierarchy);
            var summaryOverLeavesSet = _cellSetDomGenerator.CreateSummaryOverLeavesSet(hierarchyExtractSet, _axis, hierarchy.ToEnumerable());
            _cellSetDomGenerator.AddToDeclarationExpressions(ExpressionType.Set, hierarchySetName, summaryOverLeavesSet);

            return hierarchySetName;
        }

        private static Member GetHierarchyExtractSetUniqueName(string hierarchy)
        {
            return new Member().Dimension(
                    UniqueNameHelper.JoinTrimmedParts(hierarchy) + SummaryExtractSet);
        }


        /// <summary>
        /// Returns true when any related hierarchy earlier on the axis is itself a nadir of a
        /// conflicting chain.
        /// </summary>
        public bool IsAfterNadirForAnyConflictingChainsInAxis(string hierarchy)
        {
            return PrecedingRelatedHierarchies(hierarchy)
                    .Any(IsNadirForAnyConflictingChainsInAxis);
        }

        private bool IsCurrentHierarchyLastOfChainGroupOnAxis(string hierarchy, List<string> axisHierarchiesToIncludeInSummary)
        {
            // Last throws when no listed hierarchy conflicts with this one.
            return axisHierarchiesToIncludeInSummary.Where(acp => _attributeChainHelper.IsConflict(acp, hierarchy)).Last() == hierarchy;
        }

        private IMdxObject GetSummaryExpressionForHierarchyHoldingAttributeChainNadir(string hierarchy, TypedTemplateInstance typedTemplateInstance)
        {
            var precedingHierarchies = PrecedingRelatedHierarchies(hierarchy);

            // With no related hierarchy before it, the nadir stands alone and is aggregated only
            // against the opposite axis.
            if (precedingHierarchies.None())
            {
                return GetSummaryExpressionForChainIsland(hierarchy, typedTemplateInstance);
            }
            // The chain runs in axis order and ends with the nadir. If exactly one member passes
            // the measures-position check, one expression is built for that member. Otherwise,
            // including when none pass, a CASE is built over the full unfiltered chain.
            var nadirWithItsPrecedingRelatedHierarchies = precedingHierarchies.Append(hierarchy).ToList();
            var nadirHierarchiesToInclude = nadirWithItsPrecedingRelatedHierarchies.Where(h => SubTotalHelper.ShouldIncludeSummaryBasedOnMeasuresPositionInAxis(_axis, h)).ToList();

            return nadirHierarchiesToInclude.IsSingular()
                ? BuildHierarchyExpression(typedTemplateInstance, nadirHierarchiesToInclude.Single(), nadirWithItsPrecedingRelatedHierarchies)
                : BuildCaseStatement(typedTemplateInstance, nadirWithItsPrecedingRelatedHierarchies);
            
        }

        private IMdxObject GetSummaryExpressionForChainIsland(string hierarchy, TypedTemplateInstance typedTemplateInstance)
        {
            var oppositeAxisAutoExistsSets = GetOppositeAxisAutoExistsSets(hierarchy).ToList();

            // With no conflicting opposite-axis hierarchies, the extract set is aggregated as it
            // stands. Otherwise it is cross-joined after the opposite-axis sets.
            var setToAggregate = oppositeAxisAutoExistsSets.None()
                ? (IMdxObject)_extractedHierarchySets[hierarchy]
                : DomGeneratorHelper.AggregateWithCrossJoin(oppositeAxisAutoExistsSets.Append(_extractedHierarchySets[hierarchy].ToMdxSet()));

            return GetInnerSummaryExpression(typedTemplateInstance, setToAggregate, hierarchy.ToEnumerable());
        }

        private IMdxObject BuildCaseStatement(TypedTemplateInstance typedTemplateInstance, IList<string> nadirWithItsPrecedingRelatedHierarchies)
        {
            var whenStatementList = new WhenStatementList();
            // Every hierarchy except the nadir gets a WHEN that fires when its current member is
            // its summary. The WHENs keep axis order, so the earliest summarising hierarchy wins,
            // and the nadir becomes the ELSE.
            var whenStatements = nadirWithItsPrecedingRelatedHierarchies
                .SkipLast(1)
                .Select(h => new WhenStatement(BuildWhenCondition(typedTemplateInstance, h), BuildHierarchyExpression(typedTemplateInstance, h, nadirWithItsPrecedingRelatedHierarchies))).ToList();
            whenStatements.ForEach(whenStatementList.AddExpression);

            var elseStatement = new ElseStatement(BuildHierarchyExpression(typedTemplateInstance, nadirWithItsPrecedingRelatedHierarchies.Last(), nadirWithItsPrecedingRelatedHierarchies));
            return new CaseSearchStatement(whenStatementList, elseStatement);
        }

        private IMdxObject BuildWhenCondition(TypedTemplateInstance typedTemplateInstance, string currentHierarchy)
        {
            var summaryOverLeavesForCurrentHierarchy = CellSetDomGenerator.BuildSummaryUniqueName(typedTemplateInstance, _axis, currentHierarchy);
            return SubtotalDomGenerator.CurrentMemberIsSummary(currentHierarchy, summaryOverLeavesForCurrentHierarchy);
        }

        private IMdxObject BuildHierarchyExpression(TypedTemplateInstance typedTemplateInstance, string currentHierarchy, IList<string> nadirWithItsPrecedingRelatedHierarchies)
        {
            var autoExistsSet = BuildAutoExistsSet(currentHierarchy, nadirWithItsPrecedingRelatedHierarchies);
            return GetInnerSummaryExpression(typedTemplateInstance, autoExistsSet, nadirWithItsPrecedingRelatedHierarchies);
        }

        /// <summary>
        /// Hierarchies before the given one contribute their current member, and the given one and
        /// those after it contribute their stored extract sets. For example, with chain [A],[B],[C]
        /// and hierarchy [B], the cross join holds the opposite-axis sets, {A.CurrentMember}, B's
        /// extract set and C's extract set. The lookups need GetSummaryExpression to have stored an
        /// entry for each of these hierarchies.
        /// </summary>
        private IMdxObject BuildAutoExistsSet(string hierarchy, IList<string> nadirWIthItsPrecedingRelatedHierarchies)
        {
            var currentHierarchyCurrentMemberMdxSets = nadirWIthItsPrecedingRelatedHierarchies.Before(hierarchy).Select(a => DomGeneratorHelper.BuildCurrentMember(a).ToMdxSet());
            var remainingHierarchySets = nadirWIthItsPrecedingRelatedHierarchies.SkipWhile(a => a != hierarchy).Select(a => _extractedHierarchySets[a]);

            return DomGeneratorHelper.AggregateWithCrossJoin(GetOppositeAxisAutoExistsSets(hierarchy)
                .Union<IMdxObject>(currentHierarchyCurrentMemberMdxSets)
                .Union(remainingHierarchySets));
        }

        private IEnumerable<MdxSet> GetOppositeAxisAutoExistsSets(string hierarchy)
        {
            // With no opposite axis, the null-conditional yields an empty list, so only this
            // axis's sets are cross-joined.
            return _oppositeAxis?.Dimensionality
                .Where(a => _attributeChainHelper.IsConflict(a, hierarchy))
                .Select(h => GetOppositeAxisRelatedHierarchySet(h).ToMdxSet()) ?? new List<MdxSet>();
        }

        private IMdxObject GetOppositeAxisRelatedHierarchySet(string hierarchy)
        {
            // The first summary-over-leaves template on the opposite axis is used. If there is
            // none, or the hierarchy's summary there is excluded by measure position or
            // suppressed, the hierarchy is pinned to its current member.
            var typedTemplateInstance = _oppositeAxis.TemplateInstances.FirstOrDefault(ti => ti.TemplateInstance.SummaryOverLeaves);

            if (typedTemplateInstance == null || !SubTotalHelper.ShouldIncludeSummaryBasedOnMeasuresPositionInAxis(_oppositeAxis, hierarchy) || SubTotalHelper.IsSuppressedHierarchy(hierarchy, _oppositeAxis))
            {
                return DomGeneratorHelper.BuildCurrentMember(hierarchy);
            }

            var summaryOverLeavesForHierarchyOppositeAxis = GetOppositeAxisSummaryUniqueName(hierarchy, typedTemplateInstance);

            // The result is CASE WHEN the current member is the opposite axis summary THEN this
            // hierarchy's extract set ELSE {current member}.
            return BuildSimpleCaseStatement(SubtotalDomGenerator.CurrentMemberIsSummary(hierarchy, summaryOverLeavesForHierarchyOppositeAxis), GetHierarchyExtractSetUniqueName(hierarchy), DomGeneratorHelper.BuildCurrentMember(hierarchy).ToMdxSet());
        }

        private Member GetOppositeAxisSummaryUniqueName(string hierarchy, TypedTemplateInstance typedTemplateInstance)
        {
            // When the opposite axis has no per-hierarchy subtotals, the summary name comes from
            // its first hierarchy that is not [Measures]. FirstOrDefault gives null if the axis
            // holds only [Measures].
            var rootHierarchy = _oppositeAxis.IncludeSubtotals
                ? hierarchy
                : _oppositeAxis.Dimensionality.FirstOrDefault(h => h != "[Measures]");

            return CellSetDomGenerator.BuildSummaryUniqueName(typedTemplateInstance, _oppositeAxis, rootHierarchy);
        }

        private static CaseSearchStatement BuildSimpleCaseStatement(IMdxObject condition, IMdxObject whenStatement, IMdxObject elseStatement)
        {
            var whenStatementList = new WhenStatementList();
            whenStatementList.AddExpression(new WhenStatement(condition, whenStatement));

            var elseStatement2 = new ElseStatement(elseStatement);
            return new CaseSearchStatement(whenStatementList, elseStatement2);
        }

        private IMdxObject GetInnerSummaryExpression(TypedTemplateInstance typedTemplateInstance, IMdxObject setToAggregate, IEnumerable<string> summarySetDimensionality)
        {
            // The adjustor receives both axes and the summary dimensionality, and its result
            // rather than the raw set goes to GetMdx with this axis.
            var adjustedSetToAggregate = _summarySetGranularityAdjustor.AdjustGranularityIfRequired(setToAggregate, summarySetDimensionality, _axis, _oppositeAxis);
            return _cellSetDomGenerator.GetMdx(typedTemplateInstance, adjustedSetToAggregate, _axis);
        }

        private IList<string> PrecedingRelatedHierarchies(string hierarchy)
        {
            // TakeWhile stops at the hierarchy itself, so only earlier hierarchies count. If the
            // hierarchy is absent from the axis, every axis hierarchy is taken.
            var precedingHierarchies = _axis.Dimensionality.TakeWhile(h => h != hierarchy);
            return precedingHierarchies.Where(a => _attributeChainHelper.IsConflict(a, hierarchy)).ToList();
        }
    }
}
