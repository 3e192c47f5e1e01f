/*
 * Pairs a foreign-key source column reference with the primary-key source column reference it maps
 * to. Both are assigned in the constructor and are read-only afterwards.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class SourceColumnMapping : ISourceColumnMapping
    {
        public SourceColumnMapping(ISourceMappingColumnReference foreignKeyColumnReference, ISourceMappingColumnReference primaryKeyColumnReference)
        {
            ForeignKeyColumnReference = foreignKeyColumnReference;
            PrimaryKeyColumnReference = primaryKeyColumnReference;
        }

        public ISourceMappingColumnReference ForeignKeyColumnReference { get; }
        public ISourceMappingColumnReference PrimaryKeyColumnReference { get; }
    }
}
