/*
 * Turns a set list into a single MDX set expression. Sets other than query part wrappers are
 * grouped by dimensionality, each group's sets are merged into one MdxSet, and the groups are
 * cross-joined left to right. A group holding a dynamic set is joined through NonemptyCrossjoin,
 * with the earlier groups' hierarchies as context, when the list sits on an axis and every set has
 * dimensionality. Otherwise a plain * operation is used.
 */
#region

using System.Collections.Generic;
using System.Linq;

using GarmeFen.Resources.Query.DebugDiagnostics;
using GarmeFen.Resources.Query.DomGenerators;
using Pelvazo.Collections;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using SetList = Pelvazo.Query.QueryParts.SetList;
using Tuple = Pelvazo.Mdx.MdxClass.Tuple;

#endregion

namespace Pelvazo.Olap.Query {
	public class SetListJoiner {
		protected readonly DomGenerator DomGenerator;
		protected readonly SetList Sets;

		public SetListJoiner(DomGenerator domGenerator, SetList sets) {
			DomGenerator = domGenerator;
			Sets = sets;
		}

		private IEnumerable<Pelvazo.Query.QueryParts.ISet> SetsWithoutQueryPartWrappers {
			get { return Sets.Sets.Where(s => !(s is QueryPartWrapper)); }
		}

		public IMdxObject CrossJoinAndUnionSetList() {
			// The scope is disposed only after the whole join is built, so every generation call
			// below runs inside it.
			using (DomGenerator.NewDomGeneratorScope(set: Sets)) {
				return PerformCrossJoinAndUnion();
			}
		}

		private IMdxObject PerformCrossJoinAndUnion() {
			IEnumerable<DimensionalityGroup> dimensionalityGroups = BuildDimensionalityGroups();
			IMdxObject crossJoin = CrossJoinSets(dimensionalityGroups);
			// Two or more groups joined without context give a bare * operation, which is wrapped
			// in an MdxSet. With no groups the result is null and becomes an empty set, and a
			// single group returns its merge set as is.
			if (crossJoin is Operation) {
				return new MdxSet().MdxObject(crossJoin);
			}
			return crossJoin ?? new MdxSet();
		}

		private IEnumerable<DimensionalityGroup> BuildDimensionalityGroups() {
			return
				QueryPart.GroupByDimensionality(SetsWithoutQueryPartWrappers)
					 .Select(BuildDimensionalityGroup);
		}

		private DimensionalityGroup BuildDimensionalityGroup(IEnumerable<Pelvazo.Query.QueryParts.ISet> sets) {
			// The first set seeds the group, and each later one is merged into the same MdxSet by
			// ConcatenateSet.
			return sets.Skip(1).Aggregate(CreateDimensionalityGroup(sets.First()), ConcatenateSet);
		}

		protected virtual DimensionalityGroup CreateDimensionalityGroup(Pelvazo.Query.QueryParts.ISet firstSet) {
			return new DimensionalityGroup(firstSet, DomGenerator);
		}


		protected DimensionalityGroup ConcatenateSet(DimensionalityGroup currentGroup, Pelvazo.Query.QueryParts.ISet set) {
			// A member container without templates adds its member directly, and a template-free
			// member set adds each member separately, so the merge set holds flat members.
			// Anything else adds its whole generated expression.
			if (set.TemplateInstances.None() && set is SetComponentContainerSet setAsMember && setAsMember.Member.HasValue) {
					using (QueryDebugDiagnosticsRecorder.Create(setAsMember, DomGenerator.DomQuery))
						currentGroup.MergeSet.MdxObject(setAsMember.Member.Value.Accept(DomGenerator));
			}
			else if (set.TemplateInstances.None()
				&& set is MemberSet memberSet) {
				AddMemberSetToSet(currentGroup.MergeSet, memberSet);
			}
			else {
				currentGroup.MergeSet.MdxObject(set.Accept(DomGenerator));
			}
			// The flag only ever turns on: once any merged set is dynamic, the whole group is
			// joined with context.
			currentGroup.MergeSetContainsDynamicSet |= QueryPart.IsDynamicSet(set);
			return currentGroup;
		}

		private void AddMemberSetToSet(MdxSet mergeSet, MemberSet memberSet) {
			using (QueryDebugDiagnosticsRecorder.Create(memberSet, DomGenerator.DomQuery))
				foreach (ISetComponent component in memberSet.Members)
					mergeSet.MdxObject(component.Accept(DomGenerator));
		}

		protected virtual IMdxObject CrossJoinSets(IEnumerable<DimensionalityGroup> dimensionalityGroups) {
			IMdxObject currentCrossJoinSet = null;
			var cumulativeDimensionality = new List<string>();

			foreach (DimensionalityGroup currentGroup in dimensionalityGroups) {
				currentCrossJoinSet = AddSetToCrossJoin(cumulativeDimensionality, currentGroup, currentCrossJoinSet);
				// Dimensionality is added after the join, so each group's context holds only
				// earlier groups. For groups [A], [B], [C], B joins with context [A] and C with
				// [A],[B].
				cumulativeDimensionality.AddRange(currentGroup.Dimensionality);
			}

			return currentCrossJoinSet;
		}

		protected virtual IMdxObject AddSetToCrossJoin(IEnumerable<string> cumulativeDimensionality, DimensionalityGroup group,
													   IMdxObject joinedSet) {
			// The first group starts the join as is.
			return joinedSet == null ? group.MergeSet : CrossJoinSet(joinedSet, group, cumulativeDimensionality);
		}

		private IMdxObject CrossJoinSet(IMdxObject crossJoinSet, DimensionalityGroup currentGroup,
										IEnumerable<string> cumulativeDimensionality) {
			return ShouldUseContextForCrossJoin(currentGroup)
				   ? DoCrossJoinWithContext(crossJoinSet, currentGroup.MergeSet, cumulativeDimensionality)
				   : DoCrossJoinWithoutContext(crossJoinSet, currentGroup.MergeSet);
		}

		private bool ShouldUseContextForCrossJoin(DimensionalityGroup currentGroup) {
			return currentGroup.MergeSetContainsDynamicSet && CrossJoinCanUseContext;
		}

		private bool CrossJoinCanUseContext => AreSetsOnAxis && AllQueryPartsHaveDimensionality;

		private bool AreSetsOnAxis
			=> QueryPartTraversal.GetAncestry(DomGenerator.Query, Sets.Guid).LastOrDefault() is Axis;

		private bool AllQueryPartsHaveDimensionality
			=>
				SetsWithoutQueryPartWrappers.All(qp => qp.Dimensionality.Any());

		protected virtual IMdxObject DoCrossJoinWithContext(IMdxObject firstSet, IMdxObject secondSet, IEnumerable<string> dimensionality) {
			return CrossJoinWithContext(firstSet, secondSet, dimensionality);
		}

		/// <summary>
		/// Each earlier hierarchy becomes a member prefixed with the Parents function, all inside
		/// one tuple. That tuple is crossed with the second set and passed to NonemptyCrossjoin
		/// along with the first set.
		/// </summary>
		public static IMdxObject CrossJoinWithContext(IMdxObject firstSet, IMdxObject secondSet, IEnumerable<string> dimensionality) {
			var theTuple = new Tuple();
			foreach (string dimension in dimensionality) {
				IMdxObject correctMember = new UniqueNameParser().Parse(dimension);
				IMdxObject prefixedMember = new MdxFunction(FunctionName.Parents).PrefixMember(new Tuple().Member(correctMember));
				theTuple.Member(prefixedMember);
			}

			IMdxObject known = new Operation(" * ", theTuple, secondSet);

			return new MdxFunction(FunctionName.NonemptyCrossjoin).Parameter(firstSet).Parameter(known);
		}

		protected virtual IMdxObject DoCrossJoinWithoutContext(IMdxObject firstSet, IMdxObject nestedSet) {
			return new Operation(" * ", firstSet, nestedSet);
		}

		protected class DimensionalityGroup {
			public DimensionalityGroup(Pelvazo.Query.QueryParts.ISet firstSet, DomGenerator domGenerator) {
				Dimensionality = firstSet.Dimensionality;
				MergeSet = GetEqualDimensionalityMergeSet(firstSet, domGenerator);
				MergeSetContainsDynamicSet = QueryPart.IsDynamicSet(firstSet);
			}

			private static MdxSet GetEqualDimensionalityMergeSet(Pelvazo.Query.QueryParts.ISet firstSet, DomGenerator domGenerator) {
				var generatedSet = firstSet.Accept(domGenerator);
				// Reuses the generated MdxSet when it already is one, so later sets are appended
				// to it rather than to a nested wrapper.
				return generatedSet as MdxSet ?? new MdxSet().MdxObject(generatedSet);
			}

			public IEnumerable<string> Dimensionality { get; }

			public MdxSet MergeSet { get; }

			public bool MergeSetContainsDynamicSet { get; set; } = false;
		}
	}
}
