/*
 * Turns one clause expression into a clause operand node through three overloads. A flexible
 * relationship primary key expression is read against the primary key schema; a foreign key
 * expression or a filter expression is read against a foreign key schema.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.UI.Models.Shared
{
    public interface IClauseExpressionSummarizer
    {
        ClauseOperandNode Summarize(
            IFlexibleRelationshipPrimaryKeyClauseExpressionState expression,
            IPipelineTableSchema primaryKeySchema);

        ClauseOperandNode Summarize(
            IFlexibleRelationshipForeignKeyClauseExpression expression,
            IPipelineTableSchema foreignKeySchema);

        ClauseOperandNode Summarize(
            IFilterClauseExpression expression,
            IPipelineTableSchema foreignKeySchema);
    }
}
