/*
 * Checks whether a pipeline is a date pipeline or a regular one.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelineTypeJudge
	{
		bool IsDatePipeline(IPipeline pipeline);

		bool IsRegularPipeline(IPipeline pipeline);
	}
}
