/*
 * Builds read-only collections of tree nodes for the resources supporting, and the resources
 * supported by, the resource with a given id.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public interface IResourceTreeBuilder
    {
        IReadOnlyCollection<ResourceTreeNode> SupportingResources(Guid resourceId);
        IReadOnlyCollection<ResourceTreeNode> SupportedResources(Guid resourceId);
    }
}
