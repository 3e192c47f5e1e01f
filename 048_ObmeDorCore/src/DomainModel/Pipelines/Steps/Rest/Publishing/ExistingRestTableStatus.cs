/*
 * Status of a step's published REST table: absent, present but stale, or present and current.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing
{
    public enum ExistingRestTableStatus
    {
        DoesNotExist,
        ExistsAndStale,
        ExistingAndUpToDate
    }
}
