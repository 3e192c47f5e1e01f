/*
 * Builds a blank primary-key clause expression state for a flexible relationship, chosen by
 * ClauseExpressionType. A column kind starts on a new ColumnReferenceState, a literal kind on an
 * empty string, and a parameter kind on an empty ParameterName.
 */
using System;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.UI.Models.Step.Filter
{
    public class FlexibleRelationshipPrimaryKeyClauseExpressionFactory
    {
        public IFlexibleRelationshipPrimaryKeyClauseExpressionState CreatePrimaryKeyRelationshipClauseExpression(ClauseExpressionType type)
        {
            // Empty returns null, so callers must check for it. Unlisted enum values throw
            // NotImplementedException.
            return type switch
            {
                ClauseExpressionType.Column => new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(new ColumnReferenceState()),
                ClauseExpressionType.Literal => new FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState(string.Empty),
                ClauseExpressionType.Parameter => new FlexibleRelationshipPrimaryKeyParameterClauseExpressionState(new ParameterName(string.Empty)),
                ClauseExpressionType.Empty => null,
                _ => throw new NotImplementedException(),
            };
        }
    }
}
