/*
 * Daily schedule model that holds the chosen days plus one local time of day.
 */
using System.Collections.Generic;
using NodaTime;

namespace ObmeDor.UI.Resources.SerializationModels
{
public record DailyProcessSchedule : ProcessSchedule
    {
    /// <summary>
    /// SortedSet drops duplicate days and keeps the rest ordered.
    /// </summary>
    public SortedSet<ScheduledDay> Days { get; init; } = new();

    public LocalTime Time { get; init; }
    }
}
