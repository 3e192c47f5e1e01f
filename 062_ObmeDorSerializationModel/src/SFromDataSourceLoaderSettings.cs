/*
 * Loader settings holding date-truncation column mappings; each SColumnIdMapping pairs a key
 * column id with a value column id.
 */
namespace ObmeDor.SerializationModel
{
	public class SFromDataSourceLoaderSettings
	{
		public IList<SColumnIdMapping> DateTruncationColumnMapping { get; set; }
	}

	public class SColumnIdMapping
	{
		public SColumnIdMapping(SColumnId key, SColumnId value)
		{
			Key = key;
			Value = value;
		}

		public SColumnId Key { get; set; }
		public SColumnId Value { get; set; }
	}
}
