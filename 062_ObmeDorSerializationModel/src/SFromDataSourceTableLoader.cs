/*
 * A loader that reads a source table, and optionally additional tables, from a data source. It
 * carries column selection, schema information, override, filter and incremental settings, and a
 * flag for capturing source deletes. It has the same override and incremental fields as
 * SFromDataSourceQueryLoader, but selects tables and columns where that loader uses a query.
 */
namespace ObmeDor.SerializationModel
{
	public class SFromDataSourceTableLoader : SFromDataSourceLoader
	{
		/// <summary>
		/// Both backing fields start with fresh objects, so OverrideSettings and
		/// AdditionalSourceTables are non-null on a new loader unless a caller sets them to null.
		/// </summary>
		private SFromSourceLoaderOverrideSettings _overrideSettings = new SFromSourceLoaderOverrideSettings();
		private SAdditionalTablesSelection _additionalSourceTables = new SAdditionalTablesSelection();
		public STableId SourceTable { get; set; }
		public SAdditionalTablesSelection AdditionalSourceTables
		{
			get { return _additionalSourceTables; }
			set { _additionalSourceTables = value; }
		}
		public SColumnSelection ColumnSelection { get; set; }
		public SDataSourceReference DataSourceReference { get; set; }
		public STimestampIncrementalLoadSettings IncrementalLoadSettings { get; set; }
		public SDataSourceSettingCollection DataSourceSettingsOverrides { get; set; }
		public SSourceSchema SourceSchema { get; set; }
		public SDataSupplierSourceTableSchemas DataSupplierSourceTableSchemas { get; set; }
		public SFromSourceLoaderOverrideSettings OverrideSettings
		{
			get { return _overrideSettings; }
			set { _overrideSettings = value; }
		}
		public SFilterSettings FilterSettings { get; set; }
		public SLoaderGlobalDateFilterSettings GlobalDateFilterSettings { get; set; }
		public SSourceLoadType SourceLoadType { get; set; }
		public bool OverrideDataSourceIncrementalSettings { get; set; }
		public bool OverrideWarehouseIncrementalSettings { get; set; }
		public bool OverrideDataSourceSettings { get; set; }
		/// <summary>
		/// This flag and AdditionalSourceTables are separate properties; nothing in this class ties
		/// one to the other.
		/// </summary>
		public bool IncludeTablesFromAdditionalDataSources { get; set; }
		public SFromDataSourceTableLoaderSettingSummary LastSourceTableSchemaSettingSummary { get; set; }
		public SIncrementalLoadType DefaultIncrementalType { get; set; }
		public SIncrementalLoadType QuickIncrementalType { get; set; }
		public bool CaptureSourceDeletes { get; set; }
	}
}
