/*
 * A step kind, derived from SStep, that carries aggregate settings.
 */
namespace ObmeDor.SerializationModel
{
	public class SAggregateStep : SStep
	{
		public SAggregateSettings AggregateSettings { get; set; }
	}
}
