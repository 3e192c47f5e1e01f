/*
 * Id, database name and data type of the pivot column in an unpivot.
 */
namespace ObmeDor.SerializationModel
{
	public class SPivotColumnSettings
	{
		public SColumnId ColumnId { get; set; }
		public SDatabaseObjectName Name { get; set; }
		public SDataType DataType { get; set; }
	}
}
