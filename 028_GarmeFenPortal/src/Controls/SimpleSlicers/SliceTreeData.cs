/*
 * Holds the tree sent to the client for a slice group along with its base selection flag; Nodes
 * starts empty rather than null.
 */
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Portal.Controls.SimpleSlicers
{
    public class SliceTreeData
    {
        public bool BaseSelectionState { get; set; }

        public IEnumerable<SliceTreeNode> Nodes { get; set; } = Enumerable.Empty<SliceTreeNode>();
    }
}
