/*
 * Builds a blank foreign-key clause expression for a flexible relationship, chosen by
 * ClauseExpressionType. A column kind starts on a NullLocalColumnReference, a literal kind on an
 * empty string, and a parameter kind on an empty ParameterName.
 */
using System;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.UI.Models.Step.Filter
{
    public class FlexibleRelationshipForeignKeyClauseExpressionFactory
    {
        public IFlexibleRelationshipForeignKeyClauseExpression CreateForeignKeyRelationshipClauseExpression(ClauseExpressionType type)
        {
            // Empty returns null, so callers must check for it. Unlisted enum values throw
            // NotImplementedException.
            return type switch
            {
                ClauseExpressionType.Column => new FlexibleRelationshipForeignKeyColumnClauseExpression(new NullLocalColumnReference()),
                ClauseExpressionType.Literal => new FlexibleRelationshipForeignKeyLiteralClauseExpression(string.Empty),
                ClauseExpressionType.Parameter => new FlexibleRelationshipForeignKeyParameterClauseExpression(new ParameterName(string.Empty)),
                ClauseExpressionType.Empty => null,
                _ => throw new NotImplementedException(),
            };
        }
    }
}
