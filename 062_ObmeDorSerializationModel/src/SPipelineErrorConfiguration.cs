/*
 * Holds one pipeline error mode setting.
 */
namespace ObmeDor.SerializationModel
{
	public class SPipelineErrorConfiguration
	{
		public SPipelineErrorMode ErrorMode { get; set; }
	}
}
