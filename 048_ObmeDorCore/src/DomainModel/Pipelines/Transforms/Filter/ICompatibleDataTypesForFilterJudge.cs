/*
 * Decides whether two data types are compatible in a filter.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
    public interface ICompatibleDataTypesForFilterJudge
    {
        bool AreCompatible(DataType dataType, DataType other);
    }
}
