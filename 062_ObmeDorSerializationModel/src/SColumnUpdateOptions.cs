namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// Per-column changes: display name, data type, and database naming options.
	/// </summary>
	public class SColumnUpdateOptions
	{
		public string DisplayName { get; set; }
		public SDataType DataType { get; set; }
		public SDatabaseNameUpdateOptions DatabaseOptions { get; set; }
	}
}
