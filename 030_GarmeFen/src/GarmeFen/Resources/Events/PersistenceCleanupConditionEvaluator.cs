/*
 * Decides whether the scheduled persistence cleanup should run now, using the period, day and hour
 * settings and an injected clock.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Core.Settings.New;
using Pelvazo.Time;

namespace GarmeFen.Resources.Events;

[SingleInstance(As = [typeof(IConditionEvaluator<PersistenceCleanupCondition>)])]
public class PersistenceCleanupConditionEvaluator : IConditionEvaluator<PersistenceCleanupCondition>
{
    private readonly PersistenceCleanupPeriod persistenceCleanupPeriod;
    private readonly PersistenceCleanupHour persistenceCleanupHour;
    private readonly PersistenceCleanupDayOfWeek persistenceCleanupDayOfWeek;
    private readonly IClock clock;

    public PersistenceCleanupConditionEvaluator(PersistenceCleanupPeriod persistenceCleanupPeriod, PersistenceCleanupHour persistenceCleanupHour, PersistenceCleanupDayOfWeek persistenceCleanupDayOfWeek, IClock clock)
    {
        this.persistenceCleanupPeriod = persistenceCleanupPeriod;
        this.persistenceCleanupHour = persistenceCleanupHour;
        this.persistenceCleanupDayOfWeek = persistenceCleanupDayOfWeek;
        this.clock = clock;
    }

    public IConditionResult Evaluate(PersistenceCleanupCondition condition, ActionArtifact args)
    {
        // A null artifact is replaced by a new default one, so evaluation never fails on null.
        args ??= new();

        // Compares whole UTC dates, so the time of day is ignored. A 10-day gap gives about 1.43
        // weeks.
        var weeksSinceLastEvaluated = (clock.UtcNow.Date - args.LastEvaluated.Date).TotalDays / 7;

        // A period of 0 or less turns cleanup off. With a period of 2, Sunday and 3, it fires
        // during the 03:00 hour local time on a Sunday once 14 days have passed.
        var conditionMet = persistenceCleanupPeriod.Value > 0 && weeksSinceLastEvaluated >= persistenceCleanupPeriod.Value && clock.LocalTime.DayOfWeek == persistenceCleanupDayOfWeek && clock.LocalTime.Hour == persistenceCleanupHour.Value;
        return new ConditionResult { IsConditionMet = conditionMet };
    }
}
