using System;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.TreeViews.DimensionTrees;
using GarmeFen.Presentation.DimensionTree;
using Moq;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class DimensionTreeNodeManagerTests
    {
        // A dimension tree node id carries the hash code of its cube connection: a later request for
        // the node's children reads the id back and finds the connection through the shared manager,
        // until the connection is released.
        [Fact]
        public void NodeIdFindsItsConnectionAgainUntilReleased()
        {
            var connection = Mock.Of<ICubeConnectionInfo>(c => c.ViewComparisonString == "localhost|Adventure Works|Sales");
            var hashCode = DimensionTreeConnectionManager.GetConnectionHashCode(connection);
            var nodeId = DimensionTreeNodeManager.BuildNodeId(NodeType.DimensionHierarchy, hashCode, 0, "[Date].[Fiscal: Year]");

            var node = new DimensionTreeNodeManagerFactory(DimensionTreeConnectionManager.Instance).Create(nodeId);

            Assert.Same(connection, node.CubeConnection);
            Assert.Equal("[Date].[Fiscal: Year]", node.HierarchyUniqueName);
            Assert.Equal(nodeId, node.NodeId);
            Assert.Throws<InvalidOperationException>(() => node.LevelUniqueName);

            DimensionTreeConnectionManager.Instance.DeregisterConnectionUsage("tree", hashCode);
            Assert.Null(node.CubeConnection);
        }
    }
}
