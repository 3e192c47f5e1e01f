/*
 * A data entry cell variant that holds no value and adds no members.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public record EmptyCell : DataEntryCell
    {
    }
}
