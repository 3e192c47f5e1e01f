/*
 * A warning-level rule, with no message arguments, that passes when the date settings hold at
 * least one calendar.
 */
using ObmeDor.Core.Date;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class HasCalendarsValidationRule : IValidationRule
{
    private readonly DateSettings _dateSettings;

    public HasCalendarsValidationRule(
        IValidationContext validationContext,
        DateSettings dateSettings)
    {
        _dateSettings = dateSettings;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.NoCalendars;

    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Warning;

    public IStringFormatArguments MessageArguments => new StringFormatArguments();

    /// <summary>
    /// Count is read each time Validate runs, so changes to the list after construction are seen.
    /// </summary>
    public bool? Validate() => _dateSettings.CalendarHierarchies.Count > 0;
}
