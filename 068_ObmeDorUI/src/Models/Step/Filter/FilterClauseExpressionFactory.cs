/*
 * Builds a blank filter clause expression of the chosen kind. A column kind gets a
 * NullLocalColumnReference, a literal kind gets an empty string, and a parameter kind gets a
 * ParameterName with an empty name.
 */
using System;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.UI.Models.Step.Filter
{
    public class FilterClauseExpressionFactory
    {
        public IFilterClauseExpression CreateFilterClauseExpression(ClauseExpressionType type)
        {
            // Empty gives null, not an object, so callers must handle null. Any other enum value
            // throws NotImplementedException.
            return type switch
            {
                ClauseExpressionType.Column => new FilterColumnClauseExpression(new NullLocalColumnReference()),
                ClauseExpressionType.Literal => new FilterLiteralClauseExpression(string.Empty),
                ClauseExpressionType.Parameter => new FilterParameterClauseExpression(new ParameterName(string.Empty)),
                ClauseExpressionType.Empty => null,
                _ => throw new NotImplementedException(),
            };
        }
    }
}
