/*
 * Pairs one page of OData entities with the snapshot it was read from. It copies the snapshot's
 * id, and uses the snapshot's row count as the total count.
 */
using Microsoft.AspNet.OData;
using ObmeDor.UI.OData.MsSql;

namespace ObmeDor.UI.OData
{
    public class ODataQueryResult
    {
        public ODataQueryResult(EdmEntityObjectCollection collection, SnapshottedTable snapshot)
        {
            Collection = collection;
            SnapshotId = snapshot.SnapshotId;
            TotalCount = snapshot.RowCount;
        }

        public EdmEntityObjectCollection Collection { get; }
        public string SnapshotId { get; }
        public long TotalCount { get; }

    }
}
