/*
 * Builds primary-key clause state objects from source relationship mapping expressions for the
 * primary-key pipeline, using the same lookups as the foreign-key visitor. Column mappings resolve
 * a name in the loader's source schema, either exactly or ignoring case. They then take the
 * pipeline schema column indexed by that source column's Id. Literal mappings copy their value
 * across, and parameter mappings become a ParameterName.
 */
namespace ObmeDor.Core.Relational.Profiling
{
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Parameters;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
    using ObmeDor.DataSource.Schema;
    using Pelvazo.Utilities;

    internal class CreateDetectedRelationshipPrimaryKeyMappingVisitor : ISourceRelationshipMappingExpressionVisitor<IFlexibleRelationshipPrimaryKeyClauseExpressionState>
    {
        /// <summary>
        /// The primary-key pipeline whose source schema and pipeline schema the column lookups
        /// read.
        /// </summary>
        private readonly IPipeline _pipeline;

        public CreateDetectedRelationshipPrimaryKeyMappingVisitor(IPipeline pkPipeline)
        {
            _pipeline = pkPipeline;
        }

        public IFlexibleRelationshipPrimaryKeyClauseExpressionState Visit(CaseInsensitiveColumnSourceRelationshipMappingExpression expression)
        {
            var column = GetColumn(expression);
            // A column that cannot be resolved gives an empty ColumnReferenceState, so a column
            // clause state is created either way.
            return new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(column is not null ? new ColumnReferenceState(column) : new ColumnReferenceState());
        }

        private IColumn? GetColumn(CaseInsensitiveColumnSourceRelationshipMappingExpression expression)
        {
            // Safe maps the found source column to its pipeline column. A null result sends the
            // Visit method down the empty-state branch.
            return GetSourceColumnCaseInsensitive(expression.SourceColumnName).Safe(GetPipelineColumn);
        }

        private IColumn? GetSourceColumnCaseInsensitive(string sourceColumnName)
        {
            // Ignore-case lookup, so a mapping name such as customerid can match a source column
            // named CustomerId.
            return _pipeline.Loader.SourceSchema.GetColumnByNameIgnoreCase(new DatabaseName(sourceColumnName));
        }

        public IFlexibleRelationshipPrimaryKeyClauseExpressionState Visit(LiteralSourceRelationshipMappingExpression expression)
        {
            return new FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState(expression.LiteralValue);
        }

        public IFlexibleRelationshipPrimaryKeyClauseExpressionState Visit(ParameterSourceRelationshipMappingExpression expression)
        {
            // The mapping's name is wrapped as a ParameterName, with no check that such a
            // parameter exists.
            return new FlexibleRelationshipPrimaryKeyParameterClauseExpressionState(new ParameterName(expression.Name));
        }

        public IFlexibleRelationshipPrimaryKeyClauseExpressionState Visit(ColumnSourceRelationshipMappingExpression expression)
        {
            var column = GetColumn(expression);
            // Same shape as the case-insensitive overload. It differs only in the lookup reached
            // through GetColumn, which does not ignore case.
            return new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(column is not null ? new ColumnReferenceState(column) : new ColumnReferenceState());
        }

        private IColumn? GetColumn(ColumnSourceRelationshipMappingExpression expression)
        {
            return GetSourceColumn(expression.SourceColumnName).Safe(GetPipelineColumn);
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
