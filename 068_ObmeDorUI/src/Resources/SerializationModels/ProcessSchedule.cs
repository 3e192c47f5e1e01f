/*
 * Abstract base for run schedules, stored in JSON with a "Type" field of "Daily" or "Interval"
 * picking the subclass.
 */
#nullable enable

using System.Text.Json.Serialization;
using NodaTime;

namespace ObmeDor.UI.Resources.SerializationModels;

[JsonPolymorphic(TypeDiscriminatorPropertyName = "Type")]
[JsonDerivedType(typeof(DailyProcessSchedule), "Daily")]
[JsonDerivedType(typeof(IntervalProcessSchedule), "Interval")]
public abstract record ProcessSchedule
{
    /// <summary>
    /// Defaults to UTC when not set.
    /// </summary>
    public DateTimeZone TimeZone { get; init; } = DateTimeZone.Utc;
}
