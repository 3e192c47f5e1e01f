/*
 * Populates analytics for each pipeline that the provider reports as added, in the provider's
 * order. Each populate call is awaited before the next one starts. AddedPipelines is read when the
 * job runs, not when it is built, so the job sees pipelines added by a job that ran before it.
 */
using Serilog;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Analytics.AnalyticsPopulation;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs;

internal sealed class PopulateAnalyticsJob : AsyncJob, IPopulateAnalyticsJob, IJob
{
	private readonly IAddedPipelinesProvider addedPipelinesProvider;

	private readonly IPipelineAnalyticsPopulator analyticsPopulator;

	public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

	public PopulateAnalyticsJob(IAddedPipelinesProvider addedPipelinesProvider, IPipelineAnalyticsPopulator analyticsPopulator)
	{
		this.addedPipelinesProvider = addedPipelinesProvider;
		this.analyticsPopulator = analyticsPopulator;
	}

	protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
	{
		foreach (IPipeline<IFromDataSourceTableLoader> addedPipeline in addedPipelinesProvider.AddedPipelines)
		{
			// The same cancellation token goes to every populate call, and ConfigureAwait(false)
			// lets the continuation resume without the captured context.
			await analyticsPopulator.Populate(addedPipeline, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		}
	}
}
