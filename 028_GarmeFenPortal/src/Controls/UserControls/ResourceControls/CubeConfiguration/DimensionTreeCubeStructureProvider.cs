/*
 * Turns dimension-tree nodes into flat CubeItem records for the cube configuration editor.
 * GetRootCubeItem returns an unpopulated root for a connection. GetChildren then expands a node
 * into its children and, depth-first, all of their already-loaded descendants, with each item
 * carrying its parent's node id.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.TreeViews.DimensionTrees;
using GarmeFen.Presentation.CubeConfiguration;
using GarmeFen.Presentation.DimensionTree;
using Pelvazo.Query;
using Pelvazo.Web.Core.Controls.TreeViews;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CubeConfiguration
{
    public class DimensionTreeCubeStructureProvider : ICubeStructureProvider
    {
        private readonly DimensionTreePopulationStrategy _populationStrategy;

        public DimensionTreeCubeStructureProvider( DimensionTreePopulationStrategy dimensionTreePopulationStrategy)
        {
            _populationStrategy = dimensionTreePopulationStrategy;
        }

        public CubeItem GetRootCubeItem(ICubeConnectionInfo connection)
        {
            // The root is built from the connection's hash code and its cube definition, so the
            // population strategy's node ids depend on that connection.
            var connectionHash = DimensionTreeConnectionManager.GetConnectionHashCode(connection);
            var cubeDef = CubeDefinitionFactory.GetCubeDef(connection);
            var root = _populationStrategy.BuildTreeViewNode(connectionHash, cubeDef);
            var rootItem = CreateCubeItem(root, null);
            // CreateCubeItem sets Populated to true, so it is reset here. The root's children are
            // not included and must be fetched through GetChildren.
            rootItem.Populated = false;
            return rootItem;
        }

        public IEnumerable<CubeItem> GetChildren(string parentNodeId)
        {
            // Each fetched child is flattened in pre-order together with its loaded descendants.
            // For example, children A and D of P, where A holds B, give A(parent P), B(parent A),
            // D(parent P).
            return _populationStrategy.FetchNodeChildren(parentNodeId, DimensionTreeHierarchyLayer.Query, SearchContext.Empty, false)
                .SelectMany(n => CreateCubeItemsRecursive(n, parentNodeId));
        }

        private static IEnumerable<CubeItem> CreateCubeItemsRecursive(TreeViewNode node, string parentNodeId)
        {
            yield return CreateCubeItem(node, parentNodeId);

            // Descendants get the current node's id as their parent id, which lets the client
            // rebuild the hierarchy from the flat list.
            foreach (var cubeItem in node._children.SelectMany(c => CreateCubeItemsRecursive(c, node.NodeId)))
            {
                yield return cubeItem;
            }
        }

        private static CubeItem CreateCubeItem(TreeViewNode node, string parentNodeId)
        {
            // A node manager is created from each node id to obtain the node type and unique name,
            // which the tree node itself does not expose.
            var nodeManager = new DimensionTreeNodeManagerFactory(DimensionTreeConnectionManager.Instance).Create(node.NodeId);
            
            return new CubeItem
            {
                NodeId = node.NodeId,
                NodeType = nodeManager.NodeType.ToString(),
                UniqueName = nodeManager.UniqueName,
                ParentNodeId = parentNodeId,
                Populated = true,
                ImagePath = node.ImageContentPath,
                Text = node.Text,
                ToolTip = node.ToolTip
            };
        }
    }
}
