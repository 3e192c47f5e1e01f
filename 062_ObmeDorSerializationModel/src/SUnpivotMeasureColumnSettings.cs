/*
 * Unpivot measure column definition: id, database name and data type.
 */
namespace ObmeDor.SerializationModel
{
	public class SUnpivotMeasureColumnSettings
	{
		public SColumnId ColumnId { get; set; }
		public SDatabaseObjectName Name { get; set; }
		public SDataType DataType { get; set; }
	}
}
