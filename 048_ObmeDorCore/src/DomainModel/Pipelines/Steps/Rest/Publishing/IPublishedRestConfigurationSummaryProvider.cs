/*
 * Produces a published configuration summary from a set of REST settings.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing
{
    public interface IPublishedRestConfigurationSummaryProvider
    {
        IPublishedRestConfigurationSummary SummariesPublishableConfiguration(RestSettings settings);
    }
}
