using GarmeFen.Presentation.DimensionTree;

namespace GarmeFen.Portal.Controls.TreeViews.DimensionTrees
{
    /// <summary>
    /// Reads dimension tree node ids into node managers that find their cube connection through
    /// the given connection manager.
    /// </summary>
    public class DimensionTreeNodeManagerFactory
    {
        private readonly IDimensionTreeConnectionManager _connectionManager;

        public DimensionTreeNodeManagerFactory(IDimensionTreeConnectionManager connectionManager)
        {
            _connectionManager = connectionManager;
        }

        public DimensionTreeNodeManager Create(string nodeId)
        {
            return new DimensionTreeNodeManager(nodeId, _connectionManager);
        }
    }
}
