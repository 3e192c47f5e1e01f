/*
 * Per-column overrides for a loader. Each SLoaderOverride ties a column id, stored as a plain
 * string rather than an SColumnId, to a new name and data type. The Options list starts null.
 */
namespace ObmeDor.SerializationModel
{
	public class SFromSourceLoaderOverrideSettings
	{
		public IList<SLoaderOverride> Options { get; set; }
	}

	public class SLoaderOverride
	{
		public SLoaderOverride(string columnId, SLoaderColumnUpdateOptions options)
		{
			ColumnId = columnId;
			Options = options;
		}

		public string ColumnId { get; set; }
		public SLoaderColumnUpdateOptions Options { get; set; }
	}

	public class SLoaderColumnUpdateOptions
	{
		public SDatabaseObjectName Name { get; set; }
		public SDataType DataType { get; set; }
	}
}
