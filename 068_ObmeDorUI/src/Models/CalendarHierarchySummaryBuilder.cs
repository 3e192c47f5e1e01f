/*
 * Builds a display summary of a calendar hierarchy as a tree of summary nodes. Build yields one
 * property node labelled with the calendar name. Its value is a calendar inline list, which
 * CalendarProperties fills with the localized calendar type and an ordered list of the time-period
 * levels from Levels. For fiscal calendars only, it also adds the start day and the short
 * week-pattern text.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Date;
using ObmeDor.UI.Models.Loader;
namespace ObmeDor.UI.Models;

using Localization;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Cultures = GarmeFen.Core.Cultures;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

[SingleInstance(As = new[] { typeof(ICalendarHierarchySummaryBuilder) })]
public class CalendarHierarchySummaryBuilder : ICalendarHierarchySummaryBuilder
{
    // Yields exactly one node. The child sequence is an iterator, so its items are produced only
    // when the list is enumerated.
    public IEnumerable<ISummaryNode> Build(CalendarHierarchy item)
    {
        yield return new PropertyNode(item.CalendarName, new CalendarInlineListNode(CalendarProperties(item)));
    }

    private static IEnumerable<ISummaryNode> CalendarProperties(CalendarHierarchy item)
    {
        yield return new ValueNode(item.Type.GetLocalized());

        // NullIfEmpty turns an empty level sequence into null. A calendar with none of the five
        // flags set therefore gets no list node at all, rather than an empty one.
        if (Levels(item).NullIfEmpty()?.ToList() is { } children)
        {
            yield return new InlineListNode(ordered: true, children);
        }

        if (item is FiscalCalendarHierarchy fiscal)
        {
            // The year only carries month and day, since the d MMM pattern drops it. For example,
            // month 4 and day 6 format as 6 Apr under an English formatting culture.
            var startDate = new DateTime(2001, fiscal.CalendarStartMonth, fiscal.CalendarStartDay);
            yield return new StringNode(startDate.ToString("d MMM", Cultures.CurrentCultures.Formatting));
            yield return new ValueNode(GetWeekPatten(fiscal.WeekPattern));
        }
    }

    // Checks the flags from coarsest to finest (year, semester, quarter, month, week), so the
    // ordered list reads in that order. Each node's key is the flag name.
    private static IEnumerable<ISummaryNode> Levels(CalendarHierarchy calendar)
    {
        if (calendar.TimePeriods.HasFlag(TimePeriods.Year))
        {
            yield return new ValueNode(CalendarText.Years)
            {
                Key = TimePeriods.Year.ToString()
            };
        }

        if (calendar.TimePeriods.HasFlag(TimePeriods.Semester))
        {
            yield return new ValueNode(CalendarText.Semesters)
            {
                Key = TimePeriods.Semester.ToString()
            };
        }

        if (calendar.TimePeriods.HasFlag(TimePeriods.Quarter))
        {
            yield return new ValueNode(CalendarText.Quarters)
            {
                Key = TimePeriods.Quarter.ToString()
            };
        }

        if (calendar.TimePeriods.HasFlag(TimePeriods.Month))
        {
            yield return new ValueNode(CalendarText.Months)
            {
                Key = TimePeriods.Month.ToString()
            };
        }

        if (calendar.TimePeriods.HasFlag(TimePeriods.Week))
        {
            yield return new ValueNode(CalendarText.Weeks)
            {
                Key = TimePeriods.Week.ToString()
            };
        }
    }

    // Any pattern not listed, including values outside the enum, yields an empty string.
    private static string GetWeekPatten(WeekPattern weekPattern) => weekPattern switch
    {
        WeekPattern.W445 => CalendarText.WeekPattern_W445_Short,
        WeekPattern.W454 => CalendarText.WeekPattern_W454_Short,
        WeekPattern.W544 => CalendarText.WeekPattern_W544_Short,
        WeekPattern.WholeWeeks52 => CalendarText.WeekPattern_WholeWeeks52_Short,
        WeekPattern.CalendarWeeks => CalendarText.WeekPattern_CalendarWeeks_Short,
        WeekPattern.WholeMonths13 => CalendarText.WeekPattern_WholeMonths13_Short,
        _ => string.Empty
    };
}
