/*
 * Immutable positional record pairing a response Name with its JsonPath string, with equality
 * compared by value.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing;

internal record CustomRestResponseSummary(string Name, string JsonPath)
{
}
