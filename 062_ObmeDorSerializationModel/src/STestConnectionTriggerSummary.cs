/*
 * Settings kept for a connection test: data-source settings, stored-file use and hash, processor
 * architecture and gateway id. The nullable fields may be unset.
 */
namespace ObmeDor.SerializationModel
{
	public class STestConnectionTriggerSummary
	{
		public SDataSourceSettingCollection Settings { get; set; }
		public bool? UseStoredFile { get; set; }
		public string StoredFileHash { get; set; }
		public SProcessorArchitecture ProcessorArchitecture { get; set; }
		public Guid? DataGatewayId { get; set; }
	}
}
