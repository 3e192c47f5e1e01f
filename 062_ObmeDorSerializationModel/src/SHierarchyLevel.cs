namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// One hierarchy level: its own Guid id and the column it uses.
	/// </summary>
	public class SHierarchyLevel
	{
		public Guid Id { get; set; }
		public SColumnId ColumnId { get; set; }
	}
}
