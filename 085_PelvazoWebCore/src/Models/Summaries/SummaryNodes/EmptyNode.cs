/*
 * Defines a leaf node that never has children, and its comparer. Any two empty nodes match exactly
 * and count as the same, and WithChildren ignores its argument and returns the same instance. Both
 * display-node factory methods of the comparer throw InvalidOperationException rather than build a
 * node.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
	[UsedInTypeScript]
	public class EmptyNode : ISummaryNode
	{
		/// <summary>
		/// An iterator containing only yield break, so every enumeration yields zero children.
		/// </summary>
		public IEnumerable<ISummaryNode> Children { get { yield break; } }
		
		[CustomTypeScriptType("'emptyNode'")]
		public string TemplateName
		{ get { return "emptyNode"; } }
		
		/// <summary>
		/// The given children are discarded and this same instance is returned, because an empty
		/// node holds no children.
		/// </summary>
		public ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
		{ return this; }
		
		public override string ToString()
		{
			return "EmptyNode";
		}
	}
	
	public class EmptyNodeComparer : ISummaryNodeComparer<EmptyNode>
	{
		public MatchConfidence IsMatch(EmptyNode from, EmptyNode to)
		{
			return MatchConfidence.Exact;
		}
		
		public bool AreSame(EmptyNode from, EmptyNode to)
		{
			return true;
		}
		
		public bool AreChildrenOrdered(EmptyNode node)
		{
			return false;
		}
		
		public CompareChildren ChildComparison(EmptyNode node)
		{
			return CompareChildren.Individually;
		}
		
		public IDifferenceDisplayNode CreateDifferenceNode(EmptyNode from, EmptyNode to, IReadOnlyCollection<ISummaryNode> comparedChildren)
		{
			throw new InvalidOperationException("Cannot create difference for '" + typeof(EmptyNode).FullName + "' nodes"); 
		}
		
		public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<EmptyNode> versions, IReadOnlyCollection<ISummaryNode> comparedChildren)
		{
			throw new InvalidOperationException("Cannot create difference for '" + typeof(EmptyNode).FullName + "' nodes");
		}
	}
}
