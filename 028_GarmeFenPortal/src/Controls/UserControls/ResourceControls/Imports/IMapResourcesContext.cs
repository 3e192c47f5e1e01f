/*
 * Context that carries the root nodes of a referenced-resource tree, both readable and
 * replaceable.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public interface IMapResourcesContext
    {
        IEnumerable<ReferencedResourceTreeNode> ReferencedResourceTreeRootNodes { get; set; }
    }
}
