using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
	/// <summary>
	/// A collapsible section with a plain caption as its header (a shape file's feature, a pivot
	/// table's style group).
	/// </summary>
	[UsedInTypeScript]
	public class BasicCollapsibleNode : CollapsibleNode
	{
		public BasicCollapsibleNode(string caption, IEnumerable<ISummaryNode> children) : base(children)
		{
			Caption = caption;
		}

		public BasicCollapsibleNode(string caption, params ISummaryNode[] children) : this(caption, children.AsEnumerable())
		{
		}

		public string Caption { get; }

		[CustomTypeScriptType("'basicCollapsibleNodeHeader'")]
		public override string HeaderTemplateName => "basicCollapsibleNodeHeader";

		public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) => new BasicCollapsibleNode(Caption, children);

		public override string ToString() => GetType().Name + ": " + Caption;
	}
}
