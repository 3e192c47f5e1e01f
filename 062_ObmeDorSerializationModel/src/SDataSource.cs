/*
 * The stored form of a data source. It holds the source's identity and settings, and the results
 * and summaries of its latest connection test and schema refresh. It also holds incremental-load
 * defaults, gateway and availability flags, generation ids for cache keys, retry settings and
 * parameters. Only Parameters and LastKnownDiagnostics start as empty lists; every other list and
 * object property starts null.
 */
namespace ObmeDor.SerializationModel
{
	public class SDataSource
	{
		/// <summary>The stored type name (068's data-source upgraders match and write it).</summary>
		public const string ClassName = "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";

		public Guid Id { get; set; }
		public SProcessorArchitecture ProcessorArchitecture { get; set; }
		public SSourceTables SourceTables { get; set; }
		public STimestampIncrementalLoadSettings IncrementalLoadSettings { get; set; }
		public SAutoSourceLoadDefaults AutoSourceLoadDefaults { get; set; }
		public SPreviewSettings PreviewSettings { get; set; }
		public SProcessSettings ProcessSettings { get; set; }
		public IList<STestConnectionResult> LastKnownConnectionStatus { get; set; }
		public STestConnectionTriggerSummary LastTestConnectionSettingSummary { get; set; }
		public bool LastConnectionWasInReadOnlyMode { get; set; }
		public SRefreshSchemaTriggerSummary LastRefreshSourceSchemaSettingSummary { get; set; }
		public string PackageId { get; set; }
		public SDataSourceSettingCollection Settings { get; set; }
		public bool InitialSettingsChanged { get; set; }
		public SProfileSettings ProfileSettings { get; set; }
		public SIncrementalLoadType DefaultIncrementalType { get; set; }
		public SIncrementalLoadType QuickIncrementalType { get; set; }
		public string Code { get; set; }
		/// <summary>
		/// DataGateway is nullable, so null means no gateway id is set; DataGatewayName is a
		/// separate string and is not tied to it here.
		/// </summary>
		public Guid? DataGateway { get; set; }
		public string DataGatewayName { get; set; }
		public bool IsOffline { get; set; }
		public bool UserDisabled { get; set; }
		public Guid GlobalGenerationId { get; set; }
		public Guid TablesGenerationId { get; set; }
		/// <summary>
		/// Cache-key generations are lists of key/value pairs rather than dictionaries, so nothing
		/// in this class rejects duplicate keys.
		/// </summary>
		public IList<KeyValuePair<string, Guid>> CacheKeyGenerations { get; set; }
		public IList<KeyValuePair<STableId, Guid>> TableCacheKeyGenerations { get; set; }
		public IList<KeyValuePair<string, Guid>> TablesCacheKeyGenerations { get; set; }
		public string SourceTimeZoneId { get; set; }
		public IList<SParameter> Parameters { get; set; } = new List<SParameter>();
		public bool PipelineRetriesEnabled { get; set; }
		public int MinutesBetweenRetries { get; set; }
		public int NumberOfRetries { get; set; }
		public List<Guid> OAuthTokens { get; set; }
		public IList<SDiagnostic> LastKnownDiagnostics { get; set; } = new List<SDiagnostic>();
		public SKnownSourceDimensions KnownSourceDimensions { get; set; }
	}
}
