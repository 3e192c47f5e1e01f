/*
 * A dimension tree node that also carries a path to its resource.
 */
using Pelvazo.Attributes;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Models.DimensionTree
{
    [UsedInTypeScript]
    public class PelvazoResourceDimensionTreeNode : DimensionTreeNode
    {
        public string ResourcePath { get; set; }
    }
}
