/*
 * Lists table creation outcomes, from Unknown, the default zero value, to NewlyCreated.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Results;

public enum TableCreationStatus
{
    Unknown,
    ExistsNotDropped,
    ExistsRecreated,
    NewlyCreated
}
