/*
 * Immutable positional record pairing a query parameter Name with its Value, with equality
 * compared by value.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing;

internal record CustomRestQueryParametersSummary(string Name, string Value)
{
}
