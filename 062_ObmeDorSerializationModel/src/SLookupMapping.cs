namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// Pairs a foreign key with a primary key, both as strings.
	/// </summary>
	public class SLookupMapping
	{
		public string ForeignKey { get; set; }
		public string PrimaryKey { get; set; }
	}
}
