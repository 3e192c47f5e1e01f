/*
 * Describes a resource in a summary tree by name, description, type and icon URL, with a Guid id
 * left out of JSON, and renders through the 'resourceNode' template.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using System.Linq;
using Newtonsoft.Json;
namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
	[UsedInTypeScript]
	public partial class ResourceNode : IResourceNode
	{
		[JsonIgnore]
		public Guid Id { get; private set; }
		
		public string Name { get; private set; }
		
		public string Description { get; set; }
		
		public string Type { get; set; }
		
		public string IconUrl { get; set; }
		
		[CustomTypeScriptType("'resourceNode'")]
		public string TemplateName { get { return "resourceNode"; } }
		
		public IEnumerable<ISummaryNode> Children { get; }
		
		/// <summary>
		/// Copies every field into a new node, and ToArray fixes the children so later changes to
		/// the source sequence do not reach it. It always creates a plain ResourceNode, so a
		/// subclass that must keep its type has to override this.
		/// </summary>
		public virtual ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) 
			=> new ResourceNode(Id, Name, Description, Type, IconUrl, children.ToArray());
		
		public override string ToString()
		{
			// GetType gives the runtime type, so a subclass prints its own name before ": " and
			// Name.
			return GetType().Name + ": " + Name;
		}
	}
}
