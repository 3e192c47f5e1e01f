/*
 * Error rule, yielded by the factories when a clause's only operand is a literal or parameter,
 * that rejects a unary operator on it. It does not apply to non-unary operators and fails for
 * every unary one; the message names the localized operator.
 */
using System;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Validation.Relationship;

internal class SingleOperandIsAColumnClauseExpressionValidationRule : IValidationRule
{
    public SingleOperandIsAColumnClauseExpressionValidationRule(IValidationContext validationContext)
    {
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.UnaryOperatorIsAppliedToALiteral;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => DomainModel.Validation.Severity.Error;
    public IStringFormatArguments MessageArguments => new StringFormatArguments(Operator.GetLocalized());
    /// <summary>
    /// Requires the context to carry the clause, as FlexibleRelationshipClauseRuleSet sets it
    /// before building rules.
    /// </summary>
    private OperatorType Operator => ValidationContext.RelationshipClause.Operator;

    public bool? Validate()
    {
        // There is no passing result: null means not applicable, and since the rule is only built
        // for a non-column operand, any unary operator gives false.
        if (!Operator.IsUnary()) return null;
        return false;
    }
}
