/*
 * Builds the validation rules for one calendar of a date-settings loader. The rules are produced
 * lazily from a copy of the context that carries that calendar: a duplicate-name rule, a has-name
 * rule and, only for fiscal calendars, a week-pattern rule.
 */
using Autofac.AttributeExtensions;
using NodaTime;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

[SingleInstance]
public class CalendarRuleSet
{
    public IEnumerable<IValidationRule> GetRules(
        ValidationContext validationContext,
        CalendarHierarchy calendar,
        IEnumerable<CalendarHierarchy> calendarHierarchies)
    {
        // The record `with` makes a copy, so the caller's context keeps its own Calendar and only
        // these rules see this one.
        validationContext = validationContext with { Calendar = calendar };

        yield return new DuplicateCalendarNameValidationRule(
            validationContext, calendarHierarchies);

        yield return new CalendarHasNameValidationRule(validationContext);

        // The pattern match both tests for a fiscal calendar and gives the typed instance the
        // week-pattern rule needs.
        if (validationContext.Calendar is FiscalCalendarHierarchy fsc)
        {
            yield return new CalendarWeekPatternValidationRule(validationContext, fsc);
        }

    }
}

internal class DuplicateCalendarNameValidationRule : IValidationRule
{
    private readonly IEnumerable<CalendarHierarchy> _calendars;

    public DuplicateCalendarNameValidationRule(
        IValidationContext validationContext,
        IEnumerable<CalendarHierarchy> calendars)
    {
        _calendars = calendars;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.DuplicateCalendarName;

    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;
    public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Calendar.CalendarName);

    /// <summary>
    /// Passes only when exactly one calendar in the list has this name, ignoring case. For example,
    /// "Retail" and "RETAIL" give a count of 2 and fail. If the list does not contain the current
    /// calendar, the count can be 0 and the rule fails as well.
    /// </summary>
    public bool? Validate() => _calendars.Count(c => string.Equals(c.CalendarName, ValidationContext.Calendar.CalendarName, StringComparison.OrdinalIgnoreCase)) == 1;
}
