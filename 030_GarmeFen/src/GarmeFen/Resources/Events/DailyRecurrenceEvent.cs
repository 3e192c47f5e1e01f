/*
 * A recurrence that fires daily, either on every workday or every N days. It sets up the scheduler
 * appointment's recurrence, then asks the scheduler's occurrence calculator whether a firing is
 * due.
 */
using System;
using DevExpress.XtraScheduler;
using NodaTime;

namespace GarmeFen.Resources.Events;

[Serializable]
public class DailyRecurrenceEvent : RecurrenceEvent
{
    public bool EveryWeekday { get; set; }

    public int EveryNDays { get; set; }

    public DailyRecurrenceEvent()
    {
    }

    public DailyRecurrenceEvent(bool everyWeekday, int everyNDays)
    {
        EveryWeekday = everyWeekday;
        EveryNDays = everyNDays;
    }

    /// <summary>
    /// Changes the given appointment's RecurrenceInfo. In weekday mode Periodicity is left as it
    /// was. If the next occurrence after lastPublished is Wednesday 09:00, the result is false on
    /// Tuesday and true from Wednesday 09:00 on.
    /// </summary>
    public override bool CheckShouldFire(LocalDateTime now, Appointment appointment, LocalDateTime lastPublished)
    {
        appointment.RecurrenceInfo.Type = DevExpress.XtraScheduler.RecurrenceType.Daily;
        if (EveryWeekday)
        {
            appointment.RecurrenceInfo.WeekDays = WeekDays.WorkDays;
        }
        else
        {
            appointment.RecurrenceInfo.Periodicity = EveryNDays;
        }

        var occurrenceCalculator = OccurrenceCalculator.CreateInstance(appointment.RecurrenceInfo);

        // Uses <=, so an occurrence exactly at now counts as due.
        return LocalDateTime.FromDateTime(occurrenceCalculator.FindNextOccurrenceTimeAfter(lastPublished.ToDateTimeUnspecified(), appointment)) <= now;
    }

    public override RecurrenceType RecurrenceType
    {
        get { return RecurrenceType.Daily; }
    }
}
