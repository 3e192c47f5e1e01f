/*
 * Summarizes a process's schedule as summary nodes for display. Build dispatches on whether the
 * schedule is daily or interval based. Each branch yields a localized kind label first, then the
 * scheduled flag, then its times and time zone. Daily schedules also list their selected weekdays.
 * Run, start and end times are formatted as hours and minutes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Loader;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using static Pelvazo.Collections.EnumExtensions;

namespace ObmeDor.UI.Models.ModelProcess;

public class ProcessScheduleSummaryBuilder : IProcessScheduleSummaryBuilder
{
    readonly ICultureProvider cultureProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessScheduleSummaryBuilder"/> class.
    /// </summary>
    /// <param name="cultures">Provides access to the current culture.</param>
    public ProcessScheduleSummaryBuilder(ICultureProvider cultures)
    {
        cultureProvider = cultures;
    }

    /// <inheritdoc />
    public IEnumerable<ISummaryNode> Build(ProcessConfiguration item)
    {
        // UseSchedule is passed to both branches, so the active flag is reported whatever the
        // schedule kind.
        return item.Schedule.Match(daily => DailySummary(daily, item.UseSchedule),
            interval => IntervalSummary(interval, item.UseSchedule));
    }

    IEnumerable<ISummaryNode> DailySummary(DailySchedule dailySchedule, bool isScheduled)
    {
        yield return new ValueNode(ScheduleKind.Daily.GetLocalized());

        yield return SummarizeIsScheduled(isScheduled);
        
        yield return new PropertyNode(ModelText.Schedule_RunTime, new StringNode(GetTime(dailySchedule.Time)));

        yield return new PropertyNode(ModelText.Schedule_TimeZone, new StringNode(dailySchedule.TimeZone.ToString()));

        var days = Days(dailySchedule.Days).ToArray();

        // When no weekday bit is set, the days row is left out rather than shown as an empty list.
        if (days.Any())
        {
            yield return new PropertyNode(ModelText.Schedule_Days, new InlineListNode(true, days));
        }
    }

    IEnumerable<ISummaryNode> IntervalSummary(IntervalSchedule intervalSchedule, bool isScheduled)
    {
        yield return new ValueNode(ScheduleKind.Interval.GetLocalized());

        yield return SummarizeIsScheduled(isScheduled);
        
        yield return new PropertyNode(ModelText.Schedule_Interval,
            new StringNode(intervalSchedule.Interval.ToString(CurrentCultures.Formatting)));

        yield return new PropertyNode(ModelText.Schedule_StartTime, new StringNode(GetTime(intervalSchedule.Start)));

        yield return new PropertyNode(ModelText.Schedule_EndTime, new StringNode(GetTime(intervalSchedule.End)));

        yield return new PropertyNode(ModelText.Schedule_TimeZone, new StringNode(intervalSchedule.TimeZone.ToString()));
    }

    string GetTime(LocalTime time)
    {
        // The escaped colon is output literally rather than as the culture's time separator, so
        // 9:05 renders as 09:05 on a 24-hour clock.
        return time.ToString("HH\\:mm", cultureProvider.CultureSet.Formatting);
    }

    static PropertyNode SummarizeIsScheduled(bool isScheduled)
    {
        return new PropertyNode(ModelText.Schedule, new BooleanNode(isScheduled));
    }

    static IEnumerable<ISummaryNode> Days(BitArray days)
    {
        // Each Weekday value's number is used as an index into the bit array, so bit positions
        // must line up with the enum values. Each selected day is identified by its enum name and
        // shown by its localized name.
        return from Weekday dayEnum in AllEnumValuesAsT<Weekday>() where days[(int)dayEnum] select new IdentifiedNode(dayEnum.ToString(), new ValueNode(dayEnum.GetLocalized()));
    }
}
