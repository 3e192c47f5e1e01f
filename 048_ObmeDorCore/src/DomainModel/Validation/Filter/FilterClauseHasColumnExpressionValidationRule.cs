/*
 * Error-severity validation rule that passes only when the current filter clause's column carries
 * an identifier, reading the clause through the shared validation context.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Filter;

public class FilterClauseHasColumnExpressionValidationRule : IValidationRule
{
    public FilterClauseHasColumnExpressionValidationRule(IValidationContext validationContext)
    {
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.FilterClauseHasNoColumn;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;
    public IStringFormatArguments MessageArguments => new StringFormatArguments();

    public bool? Validate()
    {
        // A missing column identifier gives false; this rule never returns null.
        return ValidationContext.FilterClause.Column.ColumnId != null;
    }
}
