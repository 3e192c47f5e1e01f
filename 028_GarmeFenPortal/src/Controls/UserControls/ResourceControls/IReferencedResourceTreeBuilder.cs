/*
 * Builds the root nodes of a referenced-resource tree as a sequence.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public interface IReferencedResourceTreeBuilder
    {
        IEnumerable<ReferencedResourceTreeNode> Build();
    }
}
