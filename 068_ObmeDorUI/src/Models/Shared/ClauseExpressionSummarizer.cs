using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Step.Filter;

namespace ObmeDor.UI.Models.Shared
{
    /// <summary>
    /// One side of a filter or relationship clause as an operand node: a column shows its name in the
    /// given schema (else the name stored on the reference), a literal its value, a parameter its name.
    /// Written from its callers (the filter and relationship clause group summary builders).
    /// </summary>
    [SingleInstance(As = new[] { typeof(IClauseExpressionSummarizer) })]
    public class ClauseExpressionSummarizer : IClauseExpressionSummarizer
    {
        public ClauseOperandNode Summarize(IFlexibleRelationshipPrimaryKeyClauseExpressionState expression, IPipelineTableSchema primaryKeySchema)
            => expression.Match(
                column => new ClauseOperandNode(ColumnName(column.Column.Resolve(primaryKeySchema), column.Column.Name), ClauseExpressionType.Column),
                literal => new ClauseOperandNode(literal.Value, ClauseExpressionType.Literal),
                parameter => new ClauseOperandNode((string)parameter.Name, ClauseExpressionType.Parameter));

        public ClauseOperandNode Summarize(IFlexibleRelationshipForeignKeyClauseExpression expression, IPipelineTableSchema foreignKeySchema)
            => expression.Match(
                column => new ClauseOperandNode(ColumnName(column.Column.Resolve(foreignKeySchema), column.Column.Name), ClauseExpressionType.Column),
                literal => new ClauseOperandNode(literal.Value, ClauseExpressionType.Literal),
                parameter => new ClauseOperandNode((string)parameter.Name, ClauseExpressionType.Parameter));

        public ClauseOperandNode Summarize(IFilterClauseExpression expression, IPipelineTableSchema foreignKeySchema)
            => expression.Match(
                column => new ClauseOperandNode(ColumnName(column.Column.Resolve(foreignKeySchema), column.Column.Name), ClauseExpressionType.Column),
                literal => new ClauseOperandNode(literal.Value, ClauseExpressionType.Literal),
                parameter => new ClauseOperandNode((string)parameter.Name, ClauseExpressionType.Parameter));

        // As CubeRelationshipMappingSummaryBuilder names a mapped column: its display name in the schema,
        // then the reference's own name, then the no-column text.
        private static string ColumnName(IColumn column, DisplayName storedName)
            => column?.Name.Display ?? storedName ?? PipelineText.Relationships_NoColumn;
    }
}
