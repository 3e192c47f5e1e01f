using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Web.Core.Models;

namespace GarmeFen.Portal.Models.ResourceExplorer
{
    /// <summary>
    /// The half of the presenter that no file held: a level of the tree (the parent's children, or the root folders
    /// for no parent) as nodes, filtered and ordered as search results are, and capped at the child limit.
    /// </summary>
    public partial class ResourceExplorerPresenter
    {
        public IEnumerable<ResourceExplorerNode> Children(Guid? parentId)
        {
            var nodes = FilterAndOrderProperties(ChildResourceProperties(parentId))
                .Select(properties => Node(m_viewModelFactory.Create(properties)));

            return AppendSearchNodeIfTooManyResults(nodes);
        }

        private static ResourceExplorerNode Node(ResourceReferenceViewModel resource)
        {
            return new ResourceExplorerNode(resource);
        }
    }
}
