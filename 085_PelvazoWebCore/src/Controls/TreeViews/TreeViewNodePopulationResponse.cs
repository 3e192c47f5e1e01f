using System.Collections.Generic;

namespace Pelvazo.Web.Core.Controls.TreeViews
{
    /// <summary>
    /// The answer to a tree view's request for one node's children (or a search below it): the node asked about,
    /// whether it worked, the message when it did not, and the nodes found (written from its callers, the tree view
    /// web service and the folder selection controller).
    /// </summary>
    public class TreeViewNodePopulationResponse
    {
        public string NodeId { get; set; }

        public TreeViewNodePopulationResult Result { get; set; }

        public string ErrorMessage { get; set; }

        public List<TreeViewNode> Nodes { get; set; } = new List<TreeViewNode>();
    }
}
