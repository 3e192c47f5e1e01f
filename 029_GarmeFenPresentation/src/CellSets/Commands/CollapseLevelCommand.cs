/*
 * Collapses one level of a cell set. The command parses its NodeHash, finds that node in the
 * current snapshot, and passes the node's member to the resource with false. Nothing happens when
 * the lookup finds no node, and Revert is not supported.
 */
using GarmeFen.Resources.CellSets;
using Pelvazo.Query.CubeModel;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.CellSets.Commands
{
    [AllowsViewers]
    public class CollapseLevelCommand : ICommand
    {
        private readonly CellSetResource resource;
        private readonly ICellSetSnapshotProvider snapshotProvider;

        public CollapseLevelCommand(CellSetResource resource, ICellSetSnapshotProvider snapshotProvider)
        {
            this.resource = resource;
            this.snapshotProvider = snapshotProvider;
        }

        public string NodeHash { get; set; }

        public void Execute()
        {
            if (NodeMember != null)
            {
                resource.ExpandCollapseLevel(NodeMember, false);
            }
        }

        public void Revert()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// This runs again on every read, so each Execute looks at the latest snapshot. NodeHash is
        /// parsed here, so it has to be set before Execute.
        /// </summary>
        private IPelvazoMember NodeMember
        {
            get
            {
                var node = snapshotProvider.GetSnapshot().Safe(s => s.FindNode(NodeAddressHash.Parse(NodeHash)));
                return node != null ? node.NodeMember : null;
            }
        }
    }
}
