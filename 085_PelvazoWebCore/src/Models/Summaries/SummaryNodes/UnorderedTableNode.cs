/*
 * Defines a table node built from row nodes, and a comparer that rates any two such tables as
 * Candidate matches. All other comparison behaviour comes from the SummaryNodeComparer base.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
	[UsedInTypeScript]
	public class UnorderedTableNode : TableNode
	{
		public UnorderedTableNode(params ITableRowNode[] children) : base(children)
		{}
		
		public UnorderedTableNode(IEnumerable<ITableRowNode> children) : base(children)
		{}
		
		/// <summary>
		/// This private overload accepts any summary nodes, so WithChildren can rebuild from the
		/// general child sequence it receives.
		/// </summary>
		UnorderedTableNode(IEnumerable<ISummaryNode> children) : base(children)
		{}
		
		public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
		{
			return new UnorderedTableNode(children);
		}
	}
	
	public class UnorderedTableNodeComparer : SummaryNodeComparer<UnorderedTableNode>
	{
		public override MatchConfidence IsMatch(UnorderedTableNode from, UnorderedTableNode to)
		{
			return MatchConfidence.Candidate;
		}
	}
}
