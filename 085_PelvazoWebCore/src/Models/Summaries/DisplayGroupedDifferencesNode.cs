/*
 * Diff node that pairs an old and a new summary node for display, exposing them as its two
 * children, From first and then To.
 */
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Models.Summaries
{
	[UsedInTypeScript]
	public class DisplayGroupedDifferencesNode : DiffNode, IInlineChildrenNode
	{
		public DisplayGroupedDifferencesNode(ISummaryNode from, ISummaryNode to)
		{
			From = from;
			To = to;
		}

		[JsonIgnore]
		public ISummaryNode From { get; private set; }
		[JsonIgnore]
		public ISummaryNode To { get; private set; }

		public override IEnumerable<ISummaryNode> Children
		{
			get
			{
				yield return From;
				yield return To;
			}
		}
		/// <summary>
		/// The pair counts as inline only when both sides pass IsInlineChild; one side that fails
		/// makes the whole pair non-inline.
		/// </summary>
		public bool AreChildrenInline => From.IsInlineChild() && To.IsInlineChild();

		[CustomTypeScriptType("'displayGroupedDifferencesNode'")]
		public override string TemplateName => "displayGroupedDifferencesNode";
	}
}
