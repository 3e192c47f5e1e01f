/*
 * A column's id, its parent column id, database name and data type.
 */
namespace ObmeDor.SerializationModel
{
	public class SColumn
	{
		public SColumnId Id { get; set; }
		public SColumnId ParentColumnId { get; set; }
		public SDatabaseObjectName Name { get; set; }
		public SDataType DataType { get; set; }
	}
}
