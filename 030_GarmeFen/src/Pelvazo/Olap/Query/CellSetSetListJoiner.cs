/*
 * Crossjoins grouped sets for cell-set queries, wrapping the left operand of each join when the
 * set list spans three or more hierarchies. Each group records whether Exists applies to its first
 * set and that set holds only primitive sets. CrossJoinSets resets the per-join flags,
 * AddSetToCrossJoin ANDs each group's flag in, and the two DoCrossJoin overrides apply the wrap.
 * The wrap is either Exists against the first measure group or the axis null filter template.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using SetList = Pelvazo.Query.QueryParts.SetList;
using IMdxVisitor = Pelvazo.Mdx.MdxClass.IMdxVisitor;

namespace Pelvazo.Olap.Query
{
    internal class CellSetSetListJoiner : SetListJoiner
    {
        private class CellSetDimensionalityGroup : DimensionalityGroup
        {
            public CellSetDimensionalityGroup(ISet firstSet, DomGenerator domGenerator) 
                : base(firstSet, domGenerator)
            {
                // Both conditions must hold: the generator applies Exists to the first set's
                // dimensionality, and that set contains only primitive sets.
                ShouldExistsPrimitives = domGenerator.ShouldApplyExists(firstSet.Dimensionality) && SetOnlyContainsPrimitiveSets(firstSet);
            }

            public bool ShouldExistsPrimitives { get; }

            private static bool SetOnlyContainsPrimitiveSets(ISet set)
            {
                var earlyExit = false;
                // earlyExit becomes true at the first non-primitive part and is also the stop
                // predicate, so traversal ends there. The answer comes from None() on the
                // traversal's result.
                return QueryPartTraversal.RecurseOnQuery(set, (qp => earlyExit |= !IsPrimitiveSet(qp)), null, null, null, (qp => earlyExit), out _).None();
            }

            private static bool IsPrimitiveSet(IQueryPart qp)
            {
                // Only ISet or SetList parts count, and NamedSet and RawSetFilter are excluded
                // even when they match the first test.
                var basicSets = qp is ISet || qp is SetList;
                var notPrimitive = qp is NamedSet || qp is RawSetFilter;
                return basicSets && !notPrimitive;
            }
        }

        /// <summary>
        /// This state is shared by the overrides during one CrossJoinSets call and is reset at its
        /// start.
        /// </summary>
        private bool _shouldApplyExistsToPrimitives;
        private bool _isFirstCrossJoin;

        public CellSetSetListJoiner(DomGenerator domGenerator, SetList sets)
            : base(domGenerator, sets)
        {
        }
        
        protected override DimensionalityGroup CreateDimensionalityGroup(ISet firstSet)
        {
            return new CellSetDimensionalityGroup(firstSet, DomGenerator);
        }

        protected override IMdxObject CrossJoinSets(IEnumerable<DimensionalityGroup> dimensionalityGroups)
        {
            // Starting at true means the AND in AddSetToCrossJoin leaves it true only while every
            // group added so far qualifies.
            _shouldApplyExistsToPrimitives = true;
            _isFirstCrossJoin = true;
            return base.CrossJoinSets(dimensionalityGroups);
        }

        protected override IMdxObject AddSetToCrossJoin(IEnumerable<string> cumulativeDimensionality, DimensionalityGroup group, IMdxObject joinedSet)
        {
            // The cast relies on every group having been made by CreateDimensionalityGroup.
            _shouldApplyExistsToPrimitives &= ((CellSetDimensionalityGroup)group).ShouldExistsPrimitives;
            return base.AddSetToCrossJoin(cumulativeDimensionality, group, joinedSet);
        }

        protected override IMdxObject DoCrossJoinWithContext(IMdxObject firstSet, IMdxObject secondSet, IEnumerable<string> dimensionality)
        {
            // Only the first operand is wrapped; the second set is passed through as-is.
            return base.DoCrossJoinWithContext(WrapInNonEmptyFilter(firstSet), secondSet, dimensionality);
        }

        protected override IMdxObject DoCrossJoinWithoutContext(IMdxObject firstSet, IMdxObject nestedSet)
        {
            return new Operation(" * ", WrapInNonEmptyFilter(firstSet), nestedSet);
        }

        private IMdxObject WrapInNonEmptyFilter(IMdxObject set)
        {
            // For example, two hierarchies leave the set unwrapped, while three or more go on to
            // the checks below.
            if (Sets.Dimensionality.Count < 3)
            {
                return set;
            }
            if (_shouldApplyExistsToPrimitives)
            {
                // This produces Exists(set, , "<first measure group>") with an empty second
                // argument. It returns before _isFirstCrossJoin is cleared.
                return new MdxFunction(FunctionName.Exists).Parameter(set).Parameter((IMdxObject)null)
                    .Parameter(DomGeneratorHelper.AsDoubleQuotedExpression(DomGenerator.MeasureGroupNames.First()));
            }
            // The first pass leaves the set bare. Later passes apply the null filter only when the
            // first set's template instances include an axis filter.
            set = ShouldWrapInNonEmptyFilter
                ? DomGenerator.GetExpressionTemplateMdx(
                    TemplateInstanceCreation.CreateTemplateInstance(SystemResources.AxisNullFilter), set, null)
                : set;
            _isFirstCrossJoin = false;
            return set;
        }

        private bool ShouldWrapInNonEmptyFilter => !_isFirstCrossJoin && IsAxisNullFilterApplied;

        private bool IsAxisNullFilterApplied => Sets.Sets.First().TemplateInstances.Any(ti => SystemResources.IsAxisFilter(ti.TemplateResource.Id));
    }
}
