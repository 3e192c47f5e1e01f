/*
 * A single query-string entry; its value is escaped as text when the request is sent.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client
{
    public record RestQueryParameter(string Key, object Value);
}
