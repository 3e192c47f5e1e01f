/*
 * Builds tree nodes from a map of resource references to error messages, with a switch that
 * decides whether valid resources are shown as well.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public interface IValidatingResourceTreeBuilder
    {
        IEnumerable<ResourceValidatingTreeNode> BuildErrorTreeNodes(IDictionary<IResourceReference, string> errorMap, bool displayValidResources);
    }
}
