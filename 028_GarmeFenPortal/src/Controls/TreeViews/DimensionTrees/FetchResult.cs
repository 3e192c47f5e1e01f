/*
 * Wraps the nodes returned by a dimension tree fetch, with a settable flag recording whether they
 * were already filtered.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Controls.TreeViews;

namespace GarmeFen.Portal.Controls.TreeViews.DimensionTrees
{
    public class FetchResult
    {
        public FetchResult(IEnumerable<TreeViewNode> nodes)
        {
            Nodes = nodes;
        }

        public IEnumerable<TreeViewNode> Nodes { get; }

        public bool NodesArePreFiltered { get; set; }
    }
}
