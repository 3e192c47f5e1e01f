/*
 * Wraps exactly one summary node under a string id and exposes it as the only child. Its comparer
 * pairs wrappers only when their ids are equal and takes every other comparison behaviour from the
 * SummaryNodeComparer base.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using System.Linq;
namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
	[UsedInTypeScript]
	public class IdentifiedNode : ISummaryNode
	{
		public IdentifiedNode(string id, ISummaryNode node)
		{
			Id = id;
			Node = node;
		}
		
		public string Id { get; private set; }
		public ISummaryNode Node { get; private set; }
		
		/// <summary>
		/// Node is yielded even when it is null, so the sequence always has one element.
		/// </summary>
		public IEnumerable<ISummaryNode> Children { get { yield return Node; } }
		
		[CustomTypeScriptType("'identifiedNode'")]
		public string TemplateName
		{
			get { return "identifiedNode"; }
		}
		
		public ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
		{
			// Single throws InvalidOperationException when the new sequence has zero or several
			// elements, which keeps the one-child shape.
			return new IdentifiedNode(Id, children.Single());
		}
		
		public override string ToString()
		{
			return "IdentifiedNode: " + Id;
		}
	}
	
	public class IdentifiedNodeComparer: SummaryNodeComparer<IdentifiedNode>
	{
		/// <summary>
		/// String == is ordinal, and two null ids also count as an exact match.
		/// </summary>
		public override MatchConfidence IsMatch(IdentifiedNode from, IdentifiedNode to)
		{
			return from.Id == to.Id
				? MatchConfidence.Exact
				: MatchConfidence.None;
		}
	}
}
