/*
 * Fails unconditionally. The literal factory yields this rule when both operands of a relationship
 * clause are literals, so that pairing is always reported as an error.
 */
using System;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class LiteralLiteralClauseExpressionValidationRule : IValidationRule
    {
        public LiteralLiteralClauseExpressionValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RelationshipClauseIncompatibleLiteralLiteralExpressions;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public Boolean? Validate() =>
            false;
    }
}
