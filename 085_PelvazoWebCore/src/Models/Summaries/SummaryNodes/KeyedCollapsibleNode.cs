using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
	/// <summary>
	/// A collapsible section with a plain caption as its header that carries a key besides its
	/// caption (a chart series' tuple, a point's cell address, a pivot table's hierarchy), so a
	/// section still pairs with its earlier version when the caption text changes.
	/// </summary>
	[UsedInTypeScript]
	public class KeyedCollapsibleNode : BasicCollapsibleNode
	{
		public KeyedCollapsibleNode(object key, string caption, IEnumerable<ISummaryNode> children) : base(caption, children)
		{
			Key = key;
		}

		public KeyedCollapsibleNode(object key, string caption, params ISummaryNode[] children) : this(key, caption, children.AsEnumerable())
		{
		}

		/// <summary>
		/// Used for matching only and left out of the JSON.
		/// </summary>
		[JsonIgnore]
		public object Key { get; }

		public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) => new KeyedCollapsibleNode(Key, Caption, children);
	}

	public class KeyedCollapsibleNodeComparer : SummaryNodeComparer<KeyedCollapsibleNode>
	{
		/// <summary>
		/// Sections pair only by equal keys.
		/// </summary>
		public override MatchConfidence IsMatch(KeyedCollapsibleNode from, KeyedCollapsibleNode to)
		{
			return Equals(from.Key, to.Key) ? MatchConfidence.Exact : MatchConfidence.None;
		}
	}
}
