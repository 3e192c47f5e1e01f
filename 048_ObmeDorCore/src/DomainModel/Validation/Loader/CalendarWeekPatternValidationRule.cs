/*
 * Checks that a fiscal calendar hierarchy's week pattern fits the time periods it includes, and
 * reports an error naming the calendar if it does not. Validate looks for the pattern in a list
 * built as it is read: four patterns are always allowed, and two more depend on the Month, Quarter
 * and Semester flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Date;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class CalendarWeekPatternValidationRule : IValidationRule
{
    private readonly FiscalCalendarHierarchy fiscalCalendarHierarchy;

    public CalendarWeekPatternValidationRule(IValidationContext validationContext,
        FiscalCalendarHierarchy fiscalCalendarHierarchy)
    {
        this.fiscalCalendarHierarchy  = fiscalCalendarHierarchy;
        this.ValidationContext        = validationContext;
    }

    public Enum Code => ValidationCode.InvalidCalendarWeekPattern;
    public IValidationContext ValidationContext { get; }


    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(
            fiscalCalendarHierarchy.CalendarName
        );

    public bool? Validate()
    {
        return AvailableWeekPatterns.Contains(fiscalCalendarHierarchy.WeekPattern);
    }

    private IEnumerable<WeekPattern> AvailableWeekPatterns
    {
        get
        {
            yield return WeekPattern.W445;
            yield return WeekPattern.W454;
            yield return WeekPattern.W544;
            yield return WeekPattern.CalendarWeeks;
            // WholeWeeks52 is allowed only when the Month flag is not set.
            if (!HasFlag(TimePeriods.Month))
            {
                yield return WeekPattern.WholeWeeks52;
            }

            // WholeMonths13 needs Month with neither Quarter nor Semester, so Month plus Quarter
            // rules out both extra patterns.
            if (HasFlag(TimePeriods.Month) && !HasFlag(TimePeriods.Quarter) && !HasFlag(TimePeriods.Semester))
            {
                yield return WeekPattern.WholeMonths13;
            }
        }
    }

    private bool HasFlag(TimePeriods flag)
    {
        // Enum.HasFlag is true only when every bit of flag is set.
        return fiscalCalendarHierarchy.TimePeriods.HasFlag(flag);
    }
}
