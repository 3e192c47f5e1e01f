/*
 * Translates a source relationship mapping expression into the foreign-key clause expression used
 * by flexible relationships. Each of the four expression kinds maps to one clause kind. Column and
 * case-insensitive column expressions both become column clauses. Literals keep their value, and
 * parameters become a ParameterName. Column names are looked up in the loader's source schema,
 * exactly or ignoring case. The matching pipeline column is then found by the source column's id.
 * If no column resolves, a NullLocalColumnReference is used in place of a real reference.
 */
using Autofac.AttributeExtensions;
using ObmeDor.DataSource.Schema;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Parameters;
using Pelvazo.Utilities;

namespace ObmeDor.Core.Relational.Profiling
{
    /// <summary>
    /// Registered as a single shared instance.
    /// </summary>
    [SingleInstance]
    internal class DetectedRelationshipForeignKeyMappingCreator
    {
        public IFlexibleRelationshipForeignKeyClauseExpression CreateForeignKeyMapping(IPipeline pipeline, 
            ISourceRelationshipMappingExpression expression)
        {
            // Match calls exactly one handler, chosen by the expression's concrete type.
            return expression.Match(
                column => ColumnMapping(pipeline, column), 
                caseInsensitiveColumn => CaseInsensitiveColumnMapping(pipeline, caseInsensitiveColumn), 
                literal => LiteralMapping(literal),
                parameter => ParameterMapping(parameter));
        }

        private static IFlexibleRelationshipForeignKeyClauseExpression ColumnMapping(IPipeline pipeline, ColumnSourceRelationshipMappingExpression expression)
        {
            return new FlexibleRelationshipForeignKeyColumnClauseExpression(GetColumnReference(pipeline, expression));
        }

        private static IFlexibleRelationshipForeignKeyClauseExpression CaseInsensitiveColumnMapping(IPipeline pipeline,
            CaseInsensitiveColumnSourceRelationshipMappingExpression expression)
        {
            // Case-insensitivity only affects the lookup. The resulting clause is the same column
            // clause type as for an exact match.
            return new FlexibleRelationshipForeignKeyColumnClauseExpression(GetColumnReference(pipeline, expression));
        }
        
        private static IFlexibleRelationshipForeignKeyClauseExpression LiteralMapping(LiteralSourceRelationshipMappingExpression expression)
        {
            return new FlexibleRelationshipForeignKeyLiteralClauseExpression(expression.LiteralValue);
        }

        private static IFlexibleRelationshipForeignKeyClauseExpression ParameterMapping(ParameterSourceRelationshipMappingExpression expression)
        {
            return new FlexibleRelationshipForeignKeyParameterClauseExpression(new ParameterName(expression.Name));
        }

        private static ILocalColumnReference GetColumnReference(IPipeline pipeline,
            CaseInsensitiveColumnSourceRelationshipMappingExpression expression)
        {
            // Resolves the name in the source schema ignoring case, then passes the source column
            // through Safe to GetPipelineColumn.
            var column = GetSourceColumnIgnoreCase(pipeline, expression.SourceColumnName).Safe(c => GetPipelineColumn(pipeline, c));
            // A null result becomes a NullLocalColumnReference, so the caller gets a reference
            // object either way.
            return column is not null ? new LocalColumnReference(column) : new NullLocalColumnReference();
        }

        private static IColumn GetSourceColumnIgnoreCase(IPipeline pipeline, string sourceColumnName)
        {
            return pipeline.Loader.SourceSchema.GetColumnByNameIgnoreCase(new DomainModel.DatabaseName(sourceColumnName));
        }

        private static ILocalColumnReference GetColumnReference(IPipeline pipeline,
            ColumnSourceRelationshipMappingExpression expression)
        {
            // Same as the case-insensitive path, but the source column name must match exactly.
            var column = GetSourceColumn(pipeline, expression.SourceColumnName).Safe(c => GetPipelineColumn(pipeline, c));
            return column is not null ? new LocalColumnReference(column) : new NullLocalColumnReference();
        }

        private static IColumn GetSourceColumn(IPipeline pipeline, string sourceColumnName)
        {
            return pipeline.Loader.SourceSchema.GetColumnByName(new DomainModel.DatabaseName(sourceColumnName));
        }

        private static IColumn GetPipelineColumn(IPipeline pipeline, IColumn sourceColumn)
        {
            // Finds the pipeline column by the source column's id, tying the loader's source
            // schema to the pipeline schema.
            return pipeline.Schema[sourceColumn.Id];
        }
    }
}
