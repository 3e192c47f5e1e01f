/*
 * Decides how two index column nodes line up when summaries are compared. An equal id is an exact
 * match, and an equal display name is only a candidate. Children are compared one by one and in
 * order. Difference and conflict displays are step column nodes built from the names.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.UI.Models.Step.SummaryBuilders;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Pipeline
{
	public class IndexColumnNodeComparer : ISummaryNodeComparer<IndexColumnNode>
	{
		public MatchConfidence IsMatch(IndexColumnNode from, IndexColumnNode to)
		{
			if (from.Id == to.Id)
				return MatchConfidence.Exact;

			if (from.Name == to.Name)
				return MatchConfidence.Candidate;

			return MatchConfidence.None;
		}

		/// <summary>
		/// Looks only at the name, so nodes with different ids but equal names count as unchanged.
		/// </summary>
		public bool AreSame(IndexColumnNode from, IndexColumnNode to)
		{
			return from.Name == to.Name;
		}

		public bool AreChildrenOrdered(IndexColumnNode node)
		{
			return true;
		}

		public CompareChildren ChildComparison(IndexColumnNode node)
		{
			return CompareChildren.Individually;
		}

		public IDifferenceDisplayNode CreateDifferenceNode(IndexColumnNode from, IndexColumnNode to, IReadOnlyCollection<ISummaryNode> comparedChildren)
		{
			return new StepColumnDiffNode(from.Name!, to.Name!, comparedChildren);
		}

		public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<IndexColumnNode> versions, IReadOnlyCollection<ISummaryNode> comparedChildren)
		{
			// v?.Name lets a null version through; it shows up as a null entry in the conflict
			// list.
			var conflictedValues = versions.Select(v => v?.Name).ToList();
			return new StepColumnConflictNode(conflictedValues!, comparedChildren);
		}
	}
}
