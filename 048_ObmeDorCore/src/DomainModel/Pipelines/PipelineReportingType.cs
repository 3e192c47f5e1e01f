/*
 * Whether a pipeline reports as a regular pipeline or as a date pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public enum PipelineReportingType
	{
		Regular,
		Date,
	}
}
