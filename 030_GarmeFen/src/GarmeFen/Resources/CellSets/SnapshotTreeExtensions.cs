// The query axis a snapshot tree lays out (written from its callers: NodeSelection and 028's pivot table controller,
// which index the query's axes and the resource's hidden members/tuples with it): columns are the X axis (0); rows and
// the row hierarchy headers are the Y axis (1).
using Pelvazo.CubeModel;

namespace GarmeFen.Resources.CellSets
{
    public static class SnapshotTreeExtensions
    {
        public static AxisIndex GetAxisIndex(this SnapshotTree tree)
        {
            return tree == SnapshotTree.Columns ? AxisIndex.XAxis : AxisIndex.YAxis;
        }
    }
}
