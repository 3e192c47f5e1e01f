/*
 * Checks whether a relationship's foreign-key and primary-key columns still match what a stored
 * source mapping recorded. A shared factory creates a judge bound to the foreign-key and
 * primary-key pipeline schemas. For each side, the judge looks up the recorded source column by id
 * in that side's schema. The looked-up column must exist, equal the mapped column, and have the
 * data type the mapping recorded.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation
{
    /// <summary>
    /// Holds no state of its own, so one instance can serve every caller; each Create call returns
    /// a new judge for the given pair of schemas.
    /// </summary>
    [SingleInstance(As = [typeof(IRelationshipMappingMatchesSourceMappingJudgeFactory)])]
    public class RelationshipMappingMatchesSourceMappingJudgeFactory : IRelationshipMappingMatchesSourceMappingJudgeFactory
    {
        public IRelationshipMappingMatchesSourceMappingJudge Create(IPipelineTableSchema foreignKeyPipelineSchema, IPipelineTableSchema primaryKeyPipelineSchema)
        {
            return new RelationshipMappingMatchesSourceMappingJudge(foreignKeyPipelineSchema, primaryKeyPipelineSchema);
        }
    }
    
    public class RelationshipMappingMatchesSourceMappingJudge : IRelationshipMappingMatchesSourceMappingJudge
    {
        private readonly IPipelineTableSchema foreignKeyPipelineSchema;

        private readonly IPipelineTableSchema primaryKeyPipelineSchema;

        public RelationshipMappingMatchesSourceMappingJudge(IPipelineTableSchema foreignKeyPipelineSchema, IPipelineTableSchema primaryKeyPipelineSchema)
        {
            this.foreignKeyPipelineSchema = foreignKeyPipelineSchema;
            this.primaryKeyPipelineSchema = primaryKeyPipelineSchema;
        }

        public bool MappingMatchesSourceMapping(IColumn foreignKeyColumn, IColumn primaryKeyColumn, ISourceColumnMapping sourceColumnMapping)
        {
            // Both sides must match; the primary key is checked first and, through
            // short-circuiting, the foreign-key side is skipped once it fails.
            return MappingColumnReferenceSameAsSource(primaryKeyColumn, primaryKeyPipelineSchema, sourceColumnMapping.PrimaryKeyColumnReference)
                   && MappingColumnReferenceSameAsSource(foreignKeyColumn, foreignKeyPipelineSchema, sourceColumnMapping.ForeignKeyColumnReference);
        }

        private static bool MappingColumnReferenceSameAsSource(IColumn mappedColumn, IPipelineTableSchema resolvingSchema, ISourceMappingColumnReference sourceMappingColumnReference)
        {
            // The column id is resolved in the schema for that side, so the foreign-key reference
            // is never looked up in the primary-key schema.
            var sourceColumn = resolvingSchema[sourceMappingColumnReference.SourceColumnId];
            // A missing source column gives false; the data type is also compared, so a column
            // that is still present but has changed type no longer matches.
            return sourceColumn != null
                && sourceColumn.Equals(mappedColumn)
                && mappedColumn.DataType.Equals(sourceMappingColumnReference.SourceColumnDataType);
        }
    }
}
