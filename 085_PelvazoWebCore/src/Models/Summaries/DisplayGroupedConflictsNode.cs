using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
	/// <summary>
	/// The conflict counterpart of <see cref="DisplayGroupedDifferencesNode"/>: a node changed differently in several
	/// versions shown as its versions side by side, one child per version in the order compared (null where a
	/// version lacks it), as the list and template-field comparers build it.
	/// </summary>
	[UsedInTypeScript]
	public class DisplayGroupedConflictsNode : IConflictDisplayNode, IInlineChildrenNode
	{
		public DisplayGroupedConflictsNode(IReadOnlyCollection<ISummaryNode> versions)
		{
			Versions = versions;
		}

		[JsonIgnore]
		public IReadOnlyCollection<ISummaryNode> Versions { get; }

		public IEnumerable<ISummaryNode> Children => Versions;

		/// <summary>Inline only if every version present is.</summary>
		public bool AreChildrenInline => Versions.Where(v => v != null).All(v => v.IsInlineChild());

		[CustomTypeScriptType("'displayGroupedConflictsNode'")]
		public string TemplateName => "displayGroupedConflictsNode";

		public ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) => new DisplayGroupedConflictsNode(children.ToList());
	}
}
