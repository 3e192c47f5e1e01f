/*
 * Abstract base for calculated columns. The sealed subclasses in SCalculations are the cases that
 * SCalculationExtensions.Match dispatches on. Dependencies start as an empty list.
 */
namespace ObmeDor.SerializationModel
{
	public abstract class SCalculation : SStepOperation
	{
		public SColumnId Id { get; set; }
		public SDataType DetectedDataType { get; set; }
		public bool AnalyticsPopulated { get; set; }
		public SCalculationStatus Status { get; set; }
		public SDatabaseObjectName Name { get; set; }
		public SDataType DataType { get; set; }
		public IList<SPipelineReference> Dependencies { get; set; } = new List<SPipelineReference>();
		public SColumnId ParentColumnId { get; set; }
	}
}
