/*
 * A step kind, derived from SStep, that holds unpivot settings.
 */
namespace ObmeDor.SerializationModel
{
	public class SUnpivotStep : SStep
	{
		public SUnpivotSettings UnpivotSettings { get; set; }
	}
}
