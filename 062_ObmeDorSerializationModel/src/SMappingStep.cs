/*
 * A step kind, derived from SStep, that carries column mapping settings.
 */
namespace ObmeDor.SerializationModel
{
	public class SMappingStep : SStep
	{
		public SColumnMapping ColumnMapping { get; set; }
	}
}
