/*
 * Validates a parsed SQL expression node and returns a read-only list of messages; the second
 * method also rejects aggregates, reporting them with the message text the caller supplies.
 */
using System.Collections.Generic;
using ObmeDor.SqlParser.SyntaxTree;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    public interface IExpressionValidator
    {
        IReadOnlyList<IValidationMessage> ValidateExpression(IExpressionNode expressionNode);

        IReadOnlyList<IValidationMessage> ValidateExpressionNoAggregates(
            IExpressionNode expressionNode, string aggregateExpressionMessage);
    }
}
