using Newtonsoft.Json;
using Pelvazo.Cryptography;

namespace ObmeDor.SerializationModel
{
	public class SProfileSettings
	{
		public bool DetectDataRelationships { get; set; }
		public bool ProfileAdditionalSources { get; set; }
	}

	public class SModelProfileOptions
	{
		public bool UseProcessedDataIfAvailable { get; set; }
	}

	/// <summary>
	/// Credentials of the reporting user; the password is stored encrypted under the JSON name
	/// Password, like the other connection passwords.
	/// </summary>
	public class SODataUserCredentials
	{
		[JsonIgnore]
		public string Password { get; set; }

		[JsonProperty("Password")]
		public string EncryptedPassword
		{
			get => Password.Encrypt(EncryptionSettingsProvider.KeyProvider);
			set => Password = value.Decrypt(EncryptionSettingsProvider.KeyProvider);
		}
	}

	/// <summary>
	/// The model-wide date range; dates are kept without a time of day.
	/// </summary>
	public class SGlobalDateFilterSettings
	{
		public bool Enabled { get; set; }
		public DateTime? StartDate { get; set; }
		public DateTime? EndDate { get; set; }
	}

	/// <summary>
	/// How a loader applies the model-wide date range: to its DateColumn, or through its date
	/// relationships.
	/// </summary>
	public class SLoaderGlobalDateFilterSettings
	{
		public SColumnId DateColumn { get; set; }
		public bool IsEnabled { get; set; }
		public bool DeriveFromDateRelationships { get; set; }
	}

	public class SDataSupplierSourceTableSchemas
	{
		public IList<SDataSupplierSourceTableSchema> SourceTables { get; set; } = new List<SDataSupplierSourceTableSchema>();
	}

	/// <summary>
	/// The last known schema of one source table of a data source.
	/// </summary>
	public class SDataSupplierSourceTableSchema
	{
		public SDataSourceReference DataSourceReference { get; set; }
		public STableId SourceTable { get; set; }
		public SSourceTableSchema SourceTableSchema { get; set; }
	}

	/// <summary>
	/// A key/value pair a data source reported about itself.
	/// </summary>
	public class SDiagnostic
	{
		public SDiagnostic(string key, string value)
		{
			Key = key;
			Value = value;
		}

		public string Key { get; }
		public string Value { get; }
	}

	public class SPipelineIndex
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public bool Enabled { get; set; }
		public bool IsUnique { get; set; }
		public IList<SPipelineIndexColumn> Columns { get; set; } = new List<SPipelineIndexColumn>();
		public SPipelineIndexType Type { get; set; }
	}

	public class SPipelineIndexColumn
	{
		public Guid Id { get; set; }
		public SColumnReference Column { get; set; }
	}

	public sealed class SAnalysisServicesCubeServer : SCubeServer
	{
		public SAnalysisServicesConnectionInfo ConnectionInfo { get; set; }
		public SAnalysisServicesConnectionInfoSettingSummary LastTestConnectionSettingsSummary { get; set; }
	}
}
