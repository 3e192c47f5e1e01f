using System;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
	// The constructor of ResourceNode (ResourceNode.cs), as its callers (ResourceNodeFactory, WithChildren, the
	// modeller's summary builders) pass it: the resource's id, name, description, type name, icon and child nodes.
	public partial class ResourceNode
	{
		public ResourceNode(Guid id, string name, string description, string type, string iconUrl, IEnumerable<ISummaryNode> children)
		{
			Id = id;
			Name = name;
			Description = description;
			Type = type;
			IconUrl = iconUrl;
			Children = children;
		}
	}
}
