/*
 * Top-level model settings: identity, name, time zone, culture, collation and description. It also
 * holds warehouse and reporting options, profiling and processing configuration, reporting
 * credentials, the semantic layer type and parameters.
 */
namespace ObmeDor.SerializationModel
{
	public class SModel
	{
		public Guid Id { get; set; }
		/// <summary>
		/// Name, Code, ProcessConfigurations and Parameters start non-null, with Code as an empty
		/// string; every other reference property starts null.
		/// </summary>
		public SModelName Name { get; set; } = new();
		public string TimeZoneId { get; set; }
		public string DefaultCultureName { get; set; }
		public string Code { get; set; } = string.Empty;
		public SCollation LastKnownCollation { get; set; }
		public SLocalizableString Description { get; set; }
		public bool WarehouseOnly { get; set; }
		public bool OptimizeForWarehouse { get; set; }
		public bool EnableOData { get; set; }
		public SModelProfileOptions ProfileOptions { get; set; }
		public IList<SProcessConfiguration> ProcessConfigurations { get; set; } = new List<SProcessConfiguration>();
		public SModelProcessOptions ModelProcessOptions { get; set; }
		public bool DeployCalculations { get; set; }
		public SODataUserCredentials ReportingUserCredentials { get; set; }
		public STableauOptions TableauOptions { get; set; }
		public STableauReaderCredentials TableauReaderCredentials { get; set; }
		public SSemanticLayerType SemanticLayerType { get; set; }
		public int SourceDimensionsVersion { get; set; }
		public IList<SParameter> Parameters { get; set; } = new List<SParameter>();
		public bool MeasuresHaveNamePriorityInTabular { get; set; }
	}
}
