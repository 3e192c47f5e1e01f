/*
 * Resolves a column reference on the primary-key side to its IColumn; it accepts any
 * IColumnReference, whereas the foreign-key resolver takes only local ones.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public interface IPrimaryKeyColumnReferenceResolver
    {
        IColumn ResolvePrimaryKey(IColumnReference columnReference);

        IPipelineTableSchema PrimaryKeySchema { get; }
    }
}
