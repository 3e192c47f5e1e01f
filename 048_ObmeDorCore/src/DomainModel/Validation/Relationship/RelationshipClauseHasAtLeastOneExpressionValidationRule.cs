/*
 * Fails a relationship clause that has neither a foreign-key nor a primary-key expression. One
 * side alone is enough to pass; the factories' single-operand rules then decide whether a lone
 * operand is acceptable.
 */
using System;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class RelationshipClauseHasAtLeastOneExpressionValidationRule : IValidationRule
    {
        public RelationshipClauseHasAtLeastOneExpressionValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RelationshipClauseHasNoExpressions;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public Boolean? Validate() =>
            ValidationContext.RelationshipClause.ForeignKeyExpression != null ||
            ValidationContext.RelationshipClause.PrimaryKeyExpression != null;
    }
}
