/*
 * Error rule that fails when a clause with two operands uses a unary operator, naming that
 * operator in the message.
 */
using System;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Validation.Relationship;

internal class TwoOperandsAreComparedUsingBinaryOperatorClauseExpressionValidationRule : IValidationRule
{
    public TwoOperandsAreComparedUsingBinaryOperatorClauseExpressionValidationRule(IValidationContext validationContext)
    {
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.CannotCompareTwoOperandsWithUnaryOperator;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => DomainModel.Validation.Severity.Error;

    public IStringFormatArguments MessageArguments
    {
        get { return new StringFormatArguments(Operator.GetLocalized()); }
    }

    private OperatorType Operator => ValidationContext.RelationshipClause.Operator;

    public bool? Validate()
    {
        // Never returns null: a binary operator gives true and a unary one gives false, the
        // reverse case from SingleOperandIsAColumnClauseExpressionValidationRule, which rejects
        // unary operators on lone operands.
        return !Operator.IsUnary();
    }
}
