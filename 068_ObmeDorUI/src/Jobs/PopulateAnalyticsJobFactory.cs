/*
 * Creates a PopulateAnalyticsJob on each call, pairing the caller's added-pipelines provider with
 * the single analytics populator this factory holds.
 */
using ObmeDor.Core.Analytics.AnalyticsPopulation;

namespace ObmeDor.UI.Jobs;

internal sealed class PopulateAnalyticsJobFactory : IPopulateAnalyticsJobFactory
{
	private readonly IPipelineAnalyticsPopulator analyticsPopulator;

	public PopulateAnalyticsJobFactory(IPipelineAnalyticsPopulator analyticsPopulator)
	{
		this.analyticsPopulator = analyticsPopulator;
	}

	public IPopulateAnalyticsJob CreateJob(IAddedPipelinesProvider addedPipelinesProvider)
	{
		return new PopulateAnalyticsJob(addedPipelinesProvider, analyticsPopulator);
	}
}
