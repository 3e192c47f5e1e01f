/*
 * Summarizes a pipeline's settings into a PipelineSettingSummary, with cancellation support.
 */
using System.Threading;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelineSettingSummaryProvider
	{
		PipelineSettingSummary SummarizeSettings(IPipeline pipeline, CancellationToken cancellationToken);
	}
}
