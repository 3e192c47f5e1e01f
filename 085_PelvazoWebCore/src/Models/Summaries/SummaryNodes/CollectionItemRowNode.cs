/*
 * Defines a table row for one collection item, holding an id that is left out of JSON, a caption
 * and child nodes, plus the comparer that pairs rows across versions. Rows match exactly when
 * their ids are equal, and tentatively when only their captions are equal. The caption alone
 * decides whether a pair counts as the same, and the children are compared one by one and treated
 * as unordered.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Newtonsoft.Json;
using System.Linq;
namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
	[UsedInTypeScript]
	public class CollectionItemRowNode : ITableRowNode
	{
		public CollectionItemRowNode(string id, string caption, IEnumerable<ISummaryNode> children)
		{
			Id = id;
			Caption = caption;
			Children = children;
		}
		
		/// <summary>
		/// Lets callers list children inline; AsEnumerable only changes the static type, so the row
		/// keeps the array itself.
		/// </summary>
		public CollectionItemRowNode(string id, string caption, params ISummaryNode[] children) : this(id, caption, children.AsEnumerable())
		{}
		
		[JsonIgnore]
		public string Id { get; }
		
		public string Caption { get; }
		
		public IEnumerable<ISummaryNode> Children { get; }
		
		[CustomTypeScriptType("'collectionItemRowNode'")]
		public string TemplateName
		{
			get { return "collectionItemRowNode"; }
		}
		
		/// <summary>
		/// Returns a new row with the same Id and Caption instead of changing this one.
		/// </summary>
		public virtual ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
		{
			return new CollectionItemRowNode(Id, Caption, children);
		}
	}
	
	public class CollectionItemRowNodeComparer : ISummaryNodeComparer<CollectionItemRowNode>
	{
		public MatchConfidence IsMatch(CollectionItemRowNode from, CollectionItemRowNode to)
		{
			// Id equality is checked first, so ids "7" and "7" with captions "A" and "B" still
			// give Exact.
			if(from.Id == to.Id)
				return MatchConfidence.Exact;
			if(from.Caption == to.Caption)
				return MatchConfidence.Candidate;
			return MatchConfidence.None;
		}
		
		/// <summary>
		/// Id is ignored here, so an exact match by id whose caption changed counts as different,
		/// while rows with equal captions count as the same.
		/// </summary>
		public bool AreSame(CollectionItemRowNode from, CollectionItemRowNode to)
		{
			return from.Caption == to.Caption;
		}
		
		public bool AreChildrenOrdered(CollectionItemRowNode node)
		{
			return false;
		}
		
		public CompareChildren ChildComparison(CollectionItemRowNode node)
		{
			return CompareChildren.Individually;
		}
		
		public IDifferenceDisplayNode CreateDifferenceNode(CollectionItemRowNode from, CollectionItemRowNode to, IReadOnlyCollection<ISummaryNode> comparedChildren)
		{
			return new CollectionItemRowDiffNode(from.Caption, to.Caption, comparedChildren);
		}
		
		public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<CollectionItemRowNode> versions, IReadOnlyCollection<ISummaryNode> comparedChildren)
		{
			// Null versions become null captions, which keeps each caption at the position of its
			// version.
			return new CollectionItemRowConflictNode(versions.Select(v => v?.Caption).ToList(), comparedChildren);
		}
	}
}
