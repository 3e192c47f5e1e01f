/*
 * Names a table by schema and name; SnapshottedTable adds the snapshot's id, owning user and row
 * count.
 */
using ObmeDor.Core.Security;

namespace ObmeDor.UI.OData.MsSql
{
	public class TableId
	{
		public string Schema { get; set; }
		public string TableName { get; set; }
	}

	public class SnapshottedTable : TableId
	{
		public string SnapshotId { get; set; }
		public UserId UserId { get; set; }
		public long RowCount { get; set; }
	}
}
