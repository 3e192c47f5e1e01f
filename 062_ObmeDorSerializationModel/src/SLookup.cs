/*
 * A lookup operation: follows a relationship path, empty by default, to a lookup column, and
 * defines a column with its own id, name, source type and type override.
 */
namespace ObmeDor.SerializationModel
{
	public class SLookup : SStepOperation
	{
		public IList<SLookupPathPart> Path {  get; set; } = new List<SLookupPathPart>();
		public SColumnReference LookupColumn { get; set; }
		public SColumnId Id { get; set; }
		public SDatabaseObjectName Name { get; set; }
		public SDataType SourceDataType { get; set; }
		public SDataType DataTypeOverride { get; set; }
		public bool IsAddOnly { get; set; }
	}
}
