/*
 * Resolves a local column reference on the foreign-key side to its IColumn, and exposes the table
 * schema of that side through ForeignKeySchema.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public interface IForeignKeyColumnReferenceResolver
    {
        IColumn ResolveForeignKey(ILocalColumnReference columnReference);

        IPipelineTableSchema ForeignKeySchema { get; }
    }
}
