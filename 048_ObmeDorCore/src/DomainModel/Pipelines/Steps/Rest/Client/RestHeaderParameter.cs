/*
 * Holds one REST header as an immutable key and value pair.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client;

public record RestHeaderParameter(string Key, string Value);
