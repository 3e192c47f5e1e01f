/*
 * Passes only when a literal operand carries a non-empty value. The factories yield this rule
 * before the conversion rules that use that value.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class LiteralClauseExpressionExistsValidationRule : IValidationRule
    {
        private readonly ILiteralClauseExpression _literalClauseExpression;

        public LiteralClauseExpressionExistsValidationRule(
            IValidationContext validationContext,
            ILiteralClauseExpression literalClauseExpression)
        {
            _literalClauseExpression = literalClauseExpression;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.LiteralClauseExpressionDoesNotExist;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        /// <summary>
        /// Null and the empty string both fail, while whitespace such as a single space passes.
        /// This rule never returns null.
        /// </summary>
        public Boolean? Validate() =>
            String.IsNullOrEmpty(_literalClauseExpression.Value) == false;
    }
}
