/*
 * Reports an error when the context calendar's name is empty or only whitespace, with no message
 * arguments.
 */
using System;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class CalendarHasNameValidationRule : IValidationRule
{
    public CalendarHasNameValidationRule(IValidationContext validationContext)
    {
        this.ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.EmptyCalendarName;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>  new StringFormatArguments();

    public bool? Validate()
    {
        // The result is true only when the name holds visible text.
        return ValidationContext.Calendar.CalendarName.IsNotEmptyOrWhiteSpace();
    }
}
