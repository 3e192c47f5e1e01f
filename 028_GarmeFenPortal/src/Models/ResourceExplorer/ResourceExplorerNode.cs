/*
 * A tree node for the resource explorer: it wraps one resource view model and holds its child
 * nodes and an IsVirtual flag.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models;

namespace GarmeFen.Portal.Models.ResourceExplorer;

[UsedInTypeScript]
public class ResourceExplorerNode(ResourceReferenceViewModel resource)
{
    public bool IsVirtual { get; set; }
    public ResourceReferenceViewModel Resource { get; } = resource;
    public List<ResourceExplorerNode> Children { get; set; } = [];
}
