/*
 * Summarizes a published REST configuration by its single Query string.
 */
using System.Net.Http;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing
{
	internal record OpenAIRestConfigurationSummary( string Query ) : IPublishedRestConfigurationSummary;
}
