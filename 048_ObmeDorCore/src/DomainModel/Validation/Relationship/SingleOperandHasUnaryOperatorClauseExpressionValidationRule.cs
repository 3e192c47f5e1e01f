/*
 * Passes when the clause's operator is unary. The factories yield this rule only when the remote
 * operand is missing, so a binary operator with a single operand fails here, with the operator's
 * localized name in the message.
 */
using System;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class SingleOperandHasUnaryOperatorClauseExpressionValidationRule : IValidationRule
    {
        public SingleOperandHasUnaryOperatorClauseExpressionValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.BinaryOperatorDoesNotHaveTwoOperands;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(Operator.GetLocalized());

        private OperatorType Operator => ValidationContext.RelationshipClause.Operator;

        public Boolean? Validate() =>
            Operator.IsUnary();
    }
}
