/*
 * Abstract base for summary nodes that all render through the shared 'collapsibleNode' template
 * and start expanded unless a subclass overrides IsInitiallyExpanded. Subclasses name a header
 * template, serialized as "$HeaderTemplate", and implement WithChildren to rebuild themselves
 * around a new child sequence.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Newtonsoft.Json;
namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
	[UsedInTypeScript]
	public abstract class CollapsibleNode : ISummaryNode
	{
		[JsonProperty("$HeaderTemplate")]
		public abstract string HeaderTemplateName { get; }
		
		public abstract ISummaryNode WithChildren(IEnumerable<ISummaryNode> children);
		
		protected CollapsibleNode(IEnumerable<ISummaryNode> children) 
		{
			// The sequence is stored as given, not copied, so a lazy enumerable is evaluated again
			// each time Children is enumerated.
			xs = children;
		}
		
		IEnumerable<ISummaryNode> xs;
		
		public IEnumerable<ISummaryNode> Children { get { return xs; } }
		
		[CustomTypeScriptType("'collapsibleNode'")]
		public string TemplateName { get { return "collapsibleNode"; } }
		
		public virtual bool IsInitiallyExpanded
		{
			get { return true; }
		}
	}
}
