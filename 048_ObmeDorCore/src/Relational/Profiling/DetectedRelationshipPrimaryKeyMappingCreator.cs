/*
 * Turns one side of a source relationship mapping into the primary-key clause state used by a
 * detected relationship. CreatePrimaryKeyMapping dispatches on the four expression kinds. The two
 * column kinds look up the named column in the primary-key pipeline's loader source schema, either
 * exactly or ignoring case, and then find the matching column in the pipeline's own schema by Id.
 * Literals and parameters are copied into their clause states with no lookup. A column that cannot
 * be resolved still yields a column clause, but with an empty reference.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.DataSource.Schema;
using Pelvazo.Utilities;

namespace ObmeDor.Core.Relational.Profiling
{
    /// <summary>
    /// The class holds no state, so one shared instance can serve every caller.
    /// </summary>
    [SingleInstance]
    class DetectedRelationshipPrimaryKeyMappingCreator
    {
        public IFlexibleRelationshipPrimaryKeyClauseExpressionState CreatePrimaryKeyMapping(IPipeline pkPipeline, ISourceRelationshipMappingExpression expression)
        {
            // The four lambdas follow the order Match takes: exact column, case-insensitive
            // column, literal, parameter.
            return expression.Match(
                column => 
                ColumnMapping(pkPipeline, column),
                caseInsensitiveColumn =>
                    CaseInsensitiveColumnMapping(pkPipeline, caseInsensitiveColumn),
                literal => LiteralMapping(literal),
                parameter => ParameterMapping(parameter));
        }

        static IFlexibleRelationshipPrimaryKeyClauseExpressionState ColumnMapping(IPipeline pkPipeline, ColumnSourceRelationshipMappingExpression expression)
        {
            return new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(GetColumnReference(pkPipeline, expression));
        }

        static IFlexibleRelationshipPrimaryKeyClauseExpressionState CaseInsensitiveColumnMapping(IPipeline pkPipeline, CaseInsensitiveColumnSourceRelationshipMappingExpression expression)
        {
            return new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(GetColumnReference(pkPipeline, expression));
        }

        static IFlexibleRelationshipPrimaryKeyClauseExpressionState LiteralMapping(LiteralSourceRelationshipMappingExpression expression)
        {
            return new FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState(expression.LiteralValue);
        }

        static IFlexibleRelationshipPrimaryKeyClauseExpressionState ParameterMapping(ParameterSourceRelationshipMappingExpression expression)
        {
            return new FlexibleRelationshipPrimaryKeyParameterClauseExpressionState(new ParameterName(expression.Name));
        }

        /// <summary>
        /// Works like the exact-name overload, except that the source schema lookup ignores case.
        /// When no pipeline column comes back, the result is an empty ColumnReferenceState rather
        /// than null. SourceToDetectedRelationshipCreator later treats a clause whose column has no
        /// ColumnId as invalid.
        /// </summary>
        static ColumnReferenceState GetColumnReference(IPipeline pkPipeline, CaseInsensitiveColumnSourceRelationshipMappingExpression expression)
        {
            var pipelineColumn = GetSourceColumnIgnoreCase(pkPipeline, expression.SourceColumnName).Safe(c => GetPipelineColumn(pkPipeline, c));
            if (pipelineColumn != null)
                return new ColumnReferenceState(pipelineColumn);
            else
                return new ColumnReferenceState();
        }

        static IColumn GetSourceColumnIgnoreCase(IPipeline pkPipeline, string sourceColumnName)
        {
            return pkPipeline.Loader.SourceSchema.GetColumnByNameIgnoreCase(new DatabaseName(sourceColumnName));
        }

        /// <summary>
        /// The source schema lookup needs an exact name match here. As in the case-insensitive
        /// overload, an unresolved column gives an empty reference instead of failing.
        /// </summary>
        static ColumnReferenceState GetColumnReference(IPipeline pkPipeline, ColumnSourceRelationshipMappingExpression expression)
        {
            var pipelineColumn = GetSourceColumn(pkPipeline, expression.SourceColumnName).Safe(c => GetPipelineColumn(pkPipeline, c));
            if (pipelineColumn != null)
                return new ColumnReferenceState(pipelineColumn);
            else
                return new ColumnReferenceState();
        }

        static IColumn GetSourceColumn(IPipeline pkPipeline, string sourceColumnName)
        {
            return pkPipeline.Loader.SourceSchema.GetColumnByName(new DatabaseName(sourceColumnName));
        }

        /// <summary>
        /// Source and pipeline schemas are linked by column Id, so a source column is looked up in
        /// the pipeline schema under its own Id.
        /// </summary>
        static IColumn GetPipelineColumn(IPipeline pkPipeline, IColumn sourceColumn)
        {
            return pkPipeline.Schema[sourceColumn.Id];
        }
    }
}
