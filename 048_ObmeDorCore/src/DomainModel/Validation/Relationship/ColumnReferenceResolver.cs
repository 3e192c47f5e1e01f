/*
 * Resolves column references against one of two pipeline schemas held for a relationship:
 * foreign-key references against the foreign-key schema and primary-key references against the
 * primary-key schema. Each resolve hands the matching schema to the reference's own Resolve. Both
 * schemas are also exposed for callers that need them directly.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public class ColumnReferenceResolver : IColumnReferenceResolver, IForeignKeyColumnReferenceResolver, IPrimaryKeyColumnReferenceResolver
    {
        private readonly IPipelineTableSchema _foreignKeySchema;
        private readonly IPipelineTableSchema _primaryKeySchema;

        public ColumnReferenceResolver(IPipelineTableSchema foreignKeySchema, IPipelineTableSchema primaryKeySchema)
        {
            _foreignKeySchema = foreignKeySchema;
            _primaryKeySchema = primaryKeySchema;
        }

        public IColumn ResolveForeignKey(ILocalColumnReference columnReference)
        {
            return columnReference.Resolve(_foreignKeySchema);
        }

        public IPipelineTableSchema ForeignKeySchema => _foreignKeySchema;

        /// <summary>
        /// Swapping this with ResolveForeignKey would look the reference up in the other table's
        /// schema.
        /// </summary>
        public IColumn ResolvePrimaryKey(IColumnReference columnReference)
        {
            return columnReference.Resolve(_primaryKeySchema);
        }

        public IPipelineTableSchema PrimaryKeySchema => _primaryKeySchema;
    }
}
