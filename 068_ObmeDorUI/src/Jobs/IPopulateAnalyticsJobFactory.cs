/*
 * Internal factory that creates the populate-analytics job from an added-pipelines provider.
 */
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.Jobs
{
    internal interface IPopulateAnalyticsJobFactory
    {
        IPopulateAnalyticsJob CreateJob(IAddedPipelinesProvider addedPipelinesProvider);
    }
}
