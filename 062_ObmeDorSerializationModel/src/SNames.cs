namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// A model's display name and database name; ShouldUseDisplayForDatabase derives the database
	/// name from the display name.
	/// </summary>
	public class SModelName
	{
		public SLocalizableString Display { get; set; }
		public string Database { get; set; }
		public bool ShouldUseDisplayForDatabase { get; set; }
	}

	/// <summary>
	/// A pipeline's display name and database name, kept like <see cref="SModelName"/>.
	/// </summary>
	public class SPipelineName
	{
		public SLocalizableString Display { get; set; }
		public string Database { get; set; }
		public bool ShouldUseDisplayForDatabase { get; set; }
	}

	/// <summary>
	/// A null DatabaseName means the database name follows the display name.
	/// </summary>
	public class SDatabaseNameUpdateOptions
	{
		public string DatabaseName { get; set; }
	}

	public class SColumnUpdateOptionsMapping
	{
		public SColumnId ColumnId { get; set; }
		public SColumnUpdateOptions Options { get; set; }
	}
}
