/*
 * Decides from the last-triggered and current Instants whether to fire; its time zone is settable.
 */
using NodaTime;

namespace ObmeDor.Core.DomainModel
{
    public interface IProcessSchedule
    {
        DateTimeZone TimeZone { get; set; }
        bool ShouldFire(Instant lastTriggered, Instant now);
    }
}
