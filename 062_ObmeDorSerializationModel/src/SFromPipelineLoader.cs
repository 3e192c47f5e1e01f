/*
 * A loader that reads another pipeline's output, with column selection, source schema,
 * incremental-type defaults and source system column ids. All of its reference properties start
 * null.
 */
namespace ObmeDor.SerializationModel
{
	public class SFromPipelineLoader : SLoader
	{
		public SColumnSelection ColumnSelection { get; set; }
		public SPipelineReference SourcePipelineReference { get; set; }
		public SPipelineTableSchema SourceSchema { get; set; }
		public SIncrementalLoadType DefaultIncrementalType { get; set; }
		public SIncrementalLoadType QuickIncrementalType { get; set; }
		public IEnumerable<SColumnId> SourceSystemColumns { get; set; }
	}
}
