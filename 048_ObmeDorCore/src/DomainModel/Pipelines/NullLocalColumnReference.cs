using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>Represents an "empty" representation of a local column reference.</summary>
    public class NullLocalColumnReference : ILocalColumnReference
    {
        /// <inheritdoc cref="ILocalColumnReference.Name"/>
        public DisplayName Name => null;

        /// <inheritdoc cref="ILocalColumnReference.DatabaseName"/>
        public DatabaseName DatabaseName => null;

        /// <inheritdoc cref="ILocalColumnReference.ColumnId"/>
        public ColumnId ColumnId => null;

        /// <inheritdoc cref="ILocalColumnReference.GetLatestReference"/>
        public ILocalColumnReference GetLatestReference(IPipelineTableSchema schema)
        {
            // Returning itself keeps the empty reference stable across schema changes instead of
            // resolving to some column.
            return this;
        }

        /// <inheritdoc cref="IColumnReference.Resolve"/>
        public IColumn Resolve(IPipelineTableSchema schema)
        {
            // Callers receive null here and must handle an unresolved column.
            return null;
        }
    }
}
