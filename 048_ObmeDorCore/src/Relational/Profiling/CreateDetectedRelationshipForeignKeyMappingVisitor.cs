/*
 * Turns each kind of source relationship mapping expression into a foreign-key clause expression
 * for one pipeline. Column mappings look the name up in the pipeline loader's source schema,
 * either exactly or ignoring case. They then take the pipeline schema column indexed by that
 * source column's Id. Literal and parameter mappings carry their value or name across unchanged.
 */
namespace ObmeDor.Core.Relational.Profiling
{
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Parameters;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
    using ObmeDor.DataSource.Schema;
    using Pelvazo.Utilities;

    internal class CreateDetectedRelationshipForeignKeyMappingVisitor : ISourceRelationshipMappingExpressionVisitor<IFlexibleRelationshipForeignKeyClauseExpression>
    {
        /// <summary>
        /// The pipeline whose loader source schema and pipeline schema every column lookup reads.
        /// </summary>
        private readonly IPipeline _pipeline;

        public CreateDetectedRelationshipForeignKeyMappingVisitor(IPipeline pipeline)
        {
            _pipeline = pipeline;
        }

        public IFlexibleRelationshipForeignKeyClauseExpression Visit(ColumnSourceRelationshipMappingExpression expression)
        {
            // A name that cannot be resolved still yields a column clause, wrapping a
            // NullLocalColumnReference rather than failing.
            return new FlexibleRelationshipForeignKeyColumnClauseExpression(GetColumnReference(expression));
        }

        public IFlexibleRelationshipForeignKeyClauseExpression Visit(CaseInsensitiveColumnSourceRelationshipMappingExpression expression)
        {
            return new FlexibleRelationshipForeignKeyColumnClauseExpression(GetColumnReference(expression));
        }

        public IFlexibleRelationshipForeignKeyClauseExpression Visit(LiteralSourceRelationshipMappingExpression expression)
        {
            return new FlexibleRelationshipForeignKeyLiteralClauseExpression(expression.LiteralValue);
        }

        public IFlexibleRelationshipForeignKeyClauseExpression Visit(ParameterSourceRelationshipMappingExpression expression)
        {
            // The mapping's name is wrapped as a ParameterName. Nothing here checks that such a
            // parameter exists.
            return new FlexibleRelationshipForeignKeyParameterClauseExpression(new ParameterName(expression.Name));
        }

        private ILocalColumnReference GetColumnReference(CaseInsensitiveColumnSourceRelationshipMappingExpression expression)
        {
            // The found source column is mapped to its pipeline column through Safe. Whenever the
            // outcome is null, a NullLocalColumnReference is returned instead.
            var pipelineColumn = GetSourceColumnCaseInsensitive(expression.SourceColumnName).Safe(GetPipelineColumn);
            if (pipelineColumn is not null)
            {
                return new LocalColumnReference(pipelineColumn);
            }

            return new NullLocalColumnReference();
        }

        private IColumn? GetSourceColumnCaseInsensitive(string sourceColumnName)
        {
            // Ignore-case lookup, so a mapping name such as customerid can match a source column
            // named CustomerId.
            return _pipeline.Loader.SourceSchema.GetColumnByNameIgnoreCase(new DatabaseName(sourceColumnName));
        }

        private ILocalColumnReference GetColumnReference(ColumnSourceRelationshipMappingExpression expression)
        {
            // Same steps as the case-insensitive overload, but the name is resolved through
            // GetColumnByName, without ignoring case.
            var pipelineColumn = GetSourceColumn(expression.SourceColumnName).Safe(GetPipelineColumn);
            if (pipelineColumn is not null)
            {
                return new LocalColumnReference(pipelineColumn);
            }

            return new NullLocalColumnReference();
        }

        private IColumn? GetSourceColumn(string sourceColumnName)
        {
            // Name lookup without the ignore-case option used for the case-insensitive mapping
            // kind.
            return _pipeline.Loader.SourceSchema.GetColumnByName(new DatabaseName(sourceColumnName));
        }

        private IColumn GetPipelineColumn(IColumn sourceColumn)
        {
            // The pipeline schema is indexed by the source column's Id to get the matching
            // pipeline column.
            return _pipeline.Schema[sourceColumn.Id];
        }
    }
}
