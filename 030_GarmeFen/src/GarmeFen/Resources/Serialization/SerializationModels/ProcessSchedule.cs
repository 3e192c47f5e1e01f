/*
 * Schedule models serialized polymorphically under a "Type" property whose value is "Daily" or
 * "Interval". Each schedule carries a NodaTime time zone that defaults to UTC.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

#nullable enable
namespace GarmeFen.Core.Resources.SerializationModels;

using PelvazoTimeZone = NodaTime.DateTimeZone;

[JsonPolymorphic(TypeDiscriminatorPropertyName = "Type")]
[JsonDerivedType(typeof(DailyProcessSchedule), "Daily")]
[JsonDerivedType(typeof(IntervalProcessSchedule), "Interval")]
public abstract record ProcessSchedule
{
    public PelvazoTimeZone TimeZone { get; init; } = PelvazoTimeZone.Utc;
}

public record DailyProcessSchedule : ProcessSchedule
{
    /// <summary>
    /// The sorted set keeps the days ordered and drops duplicates.
    /// </summary>
    public SortedSet<ScheduledDay> Days { get; init; } = new();

    public NodaTime.LocalTime Time { get; init; }
}
public record IntervalProcessSchedule : ProcessSchedule
{
    public int Interval { get; init; }

    /// <summary>
    /// Start and End are local times in TimeZone, with no date attached.
    /// </summary>
    public NodaTime.LocalTime Start { get; init; }

    public NodaTime.LocalTime End { get; init; }
}
