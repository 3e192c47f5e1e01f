namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// Refers to a column by database name, name and column id.
	/// </summary>
	public class SColumnReference
	{
		public string DatabaseName { get; set; }
		public string Name { get; set; }
		public SColumnId ColumnId { get; set; }
	}
}
