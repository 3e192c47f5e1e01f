/*
 * Interval schedule model that holds an integer interval between a start and an end local time.
 */
using NodaTime;

namespace ObmeDor.UI.Resources.SerializationModels
{
public record IntervalProcessSchedule : ProcessSchedule
    {
    public int Interval { get; init; }

    public LocalTime Start { get; init; }

    public LocalTime End { get; init; }
    }
}
