/*
 * Collapsible summary node for one index column that starts collapsed and renders with the step
 * column header template. WithChildren rebuilds it with the same id and name, so tree transforms
 * swap children without losing the node's identity.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Pipeline
{
	[UsedInTypeScript]
	public class IndexColumnNode : CollapsibleNode
	{
		public IndexColumnNode(
			string id,
			string displayName,
			IEnumerable<ISummaryNode> children)
			: base(children)
		{
			Id = id;
			Name = displayName;
		}

		/// <summary>
		/// Kept out of JSON, so only the name reaches the client; the id is used on the server to
		/// match nodes.
		/// </summary>
		[JsonIgnore]
		public string Id { get; private set; }

		public string? Name { get; private set; }

		[CustomTypeScriptType("'stepColumnNodeHeader'")]
		public override string HeaderTemplateName => "stepColumnNodeHeader";

		public override bool IsInitiallyExpanded => false;

		public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
		{
			return new IndexColumnNode(Id, Name!, children);
		}
	}
}
