using NodaTime;
using NodaTime.Text;
using Pelvazo.Threading;
using Serilog;

namespace GarmeFen.Core.Backup;

/// <summary>
/// A repeated task whose work runs once a week, at the time its schedule names (written from its caller, the
/// modeller's solution update checker). The runner calls <see cref="Run"/> every <see cref="Interval"/>; each call
/// asks for the schedule and runs the work when the schedule's latest weekly time has passed since the work last
/// ran. The first run is the first scheduled time after the task was made (chosen here: a start is not a
/// scheduled time).
/// </summary>
public abstract class WeeklyRepeatedTask : IRepeatedTask
{
    // The upgrade service's tenants say "HH:mm"; the fallback setting's default says "6pm".
    private static readonly LocalTimePattern[] TimePatterns =
        new[] { "H:mm", "h:mmtt", "htt", "%H" }.Select(LocalTimePattern.CreateWithInvariantCulture).ToArray();

    private readonly IClock clock;
    private readonly ILogger logger;
    private readonly ITenantTimeZone tenantTimeZone;
    private Instant lastRun;

    protected WeeklyRepeatedTask(IClock clock, ILogger logger, ITenantTimeZone tenantTimeZone)
    {
        this.clock = clock;
        this.logger = logger;
        this.tenantTimeZone = tenantTimeZone;
        lastRun = clock.GetCurrentInstant();
    }

    public abstract TimeSpan Interval { get; }

    protected abstract Task InnerRun(CancellationToken cancellationToken);

    protected abstract Task<WeeklySchedule> GetSchedule(CancellationToken cancellationToken);

    public async Task Run(CancellationToken cancellationToken)
    {
        var schedule = await GetSchedule(cancellationToken).ConfigureAwait(false);
        var now = clock.GetCurrentInstant();
        var due = LatestScheduledTime(schedule, now);
        if (due <= lastRun)
        {
            return;
        }

        logger.Debug("Weekly task {Task} due at {Due}", GetType().Name, due);
        lastRun = now;
        await InnerRun(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>The schedule's weekly time at or before <paramref name="now"/>.</summary>
    private Instant LatestScheduledTime(WeeklySchedule schedule, Instant now)
    {
        var zone = tenantTimeZone.ParseOrDefault(schedule.TimeZone);
        var text = schedule.Time.Replace(" ", "").ToUpperInvariant();
        var time = TimePatterns.Select(p => p.Parse(text)).FirstOrDefault(r => r.Success)?.Value
                   ?? throw new FormatException($"Not a time of day: {schedule.Time}");
        var today = now.InZone(zone).Date;
        var day = today.With(DateAdjusters.PreviousOrSame(NodaTime.Utility.BclConversions.ToIsoDayOfWeek(schedule.Day)));
        var scheduled = (day + time).InZoneLeniently(zone).ToInstant();
        return scheduled > now ? (day.PlusWeeks(-1) + time).InZoneLeniently(zone).ToInstant() : scheduled;
    }
}
