/*
 * Rewrites one axis of an analysis query. It collects the sets on that axis that cover only the
 * subclass's hierarchy and asks the subclass for replacement sets. It splices the new sets in
 * where the first old set stood, then removes the old ones.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using ISet = Pelvazo.Query.QueryParts.ISet;

namespace GarmeFen.Resources.CellSets.Drilling
{
	public abstract class DrillAction : IDrillAction
	{
		public void Apply(AnalysisQuery query)
		{
			List<ISet> hierarchySets = HierarchySets(query);
			ReplaceOldSets(query, hierarchySets, DrillSets(hierarchySets));
		}

		private List<ISet> HierarchySets(AnalysisQuery query)
		{
			return Axis(query, Hierarchy).Sets.GetSetsWithSingleHierarchy(Hierarchy).ToList();
		}

		protected abstract string Hierarchy { get; }

		protected abstract IEnumerable<ISet> DrillSets(IEnumerable<ISet> hierarchySets);

		private void ReplaceOldSets(AnalysisQuery query, IReadOnlyCollection<ISet> oldSets, IEnumerable<ISet> newSets)
		{
			Axis axis = Axis(query, Hierarchy);
			// Inserting before removing keeps the old first set findable as the anchor. If no set
			// matched, First throws InvalidOperationException.
			axis.Sets.Sets.InsertRange(axis.Sets.Sets.IndexOf(oldSets.First()), newSets);
			axis.Sets.Sets.RemoveRange(oldSets);
		}

		private static Axis Axis(AnalysisQuery query, string hierarchy)
		{
			// First throws when no axis's dimensionality contains the hierarchy.
			return query.Axes.First(a => a.Dimensionality.Contains(hierarchy));
		}

		protected static SetList MembersSets(IEnumerable<IPelvazoMember> members)
		{
			return new SetList(members.Select(m => new Member(m.UniqueName).ToSet()));
		}
	}
}
