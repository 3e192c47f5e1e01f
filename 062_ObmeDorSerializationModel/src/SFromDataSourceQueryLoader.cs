/*
 * A loader that reads from a data source through query text. It carries the data source reference,
 * the source schema, incremental and data-source setting overrides, filter and global date filter
 * settings, incremental-type defaults and a validation message.
 */
namespace ObmeDor.SerializationModel
{
	public class SFromDataSourceQueryLoader : SFromDataSourceLoader
	{
		/// <summary>
		/// The backing field starts with a fresh override-settings object, so a new loader has a
		/// non-null OverrideSettings, though the Options list inside it is still null. The setter
		/// accepts null.
		/// </summary>
		private SFromSourceLoaderOverrideSettings _overrideSettings = new SFromSourceLoaderOverrideSettings();
		public string Query { get; set; }
		public SDataSourceReference DataSourceReference { get; set; }
		public STimestampIncrementalLoadSettings IncrementalLoadSettings { get; set; }
		public SDataSourceSettingCollection DataSourceSettingsOverrides { get; set; }
		public SSourceSchema SourceSchema { get; set; }
		public SFromSourceLoaderOverrideSettings OverrideSettings
		{
			get { return _overrideSettings; }
			set { _overrideSettings = value; }
		}
		public SFilterSettings FilterSettings { get; set; }
		public SLoaderGlobalDateFilterSettings GlobalDateFilterSettings { get; set; }
		public bool OverrideDataSourceIncrementalSettings { get; set; }
		public bool OverrideWarehouseIncrementalSettings { get; set; }
		public bool OverrideDataSourceSettings { get; set; }
		public SFromDataSourceQueryLoaderSettingSummary LastSourceSchemaSettingSummary { get; set; }
		public string ValidationMessage { get; set; }
		public SIncrementalLoadType DefaultIncrementalType { get; set; }
		public SIncrementalLoadType QuickIncrementalType { get; set; }
		public SSourceLoadType SourceLoadType { get; set; }
	}
}
