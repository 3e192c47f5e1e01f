using System.Collections.Generic;

namespace ObmeDor.SerializationModel
{
	/// <summary>
	/// Loads rows by a SQL query over the warehouse (written from 061's FromWarehouseQueryLoaderConverter); the query's
	/// pipeline dependencies and its last schema are stored with it.
	/// </summary>
	public class SFromWarehouseQueryLoader : SLoader
	{
		public string Query { get; set; }
		public SPipelineTableSchema SourceSchema { get; set; }
		public IList<SPipelineReference> Dependencies { get; set; } = new List<SPipelineReference>();
		public string ValidationMessage { get; set; }
		public SSqlStatementSettingSummary LastSourceSchemaSettingSummary { get; set; }
		public SIncrementalLoadType DefaultIncrementalType { get; set; }
		public SIncrementalLoadType QuickIncrementalType { get; set; }
	}
}
