/*
 * Warning rule that flags a clause using the In operator; the message arguments are the localized
 * names of In and Equal.
 */
using System;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Relationship;

internal class TwoColumnsAreComparedUsingInOperatorClauseExpressionValidationRule : IValidationRule
{
    public TwoColumnsAreComparedUsingInOperatorClauseExpressionValidationRule(IValidationContext validationContext)
    {
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.TwoColumnsComparedWithInOperator;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => DomainModel.Validation.Severity.Warning;
    public IStringFormatArguments MessageArguments => new StringFormatArguments(OperatorType.In.GetLocalized()).Add(OperatorType.Equal.GetLocalized());
    private OperatorType Operator => ValidationContext.RelationshipClause.Operator;

    public bool? Validate()
    {
        // Never returns null, so it applies whenever it is built: Equal gives true, In gives
        // false, and the result is reported as a warning rather than an error.
        return Operator != OperatorType.In;
    }
}
