namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// Column update option mappings for a mapping step; the list starts null.
	/// </summary>
	public class SColumnMapping
	{
		public IList<SColumnUpdateOptionsMapping> Options { get; set; }
	}
}
