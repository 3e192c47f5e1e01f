using System;
using Newtonsoft.Json;

namespace Pelvazo.UpgradeService.V3.Models
{
    /// <summary>
    /// A tenant as the upgrade service keeps it (written from the portal's MaintenanceSchedulingService and the
    /// modeller's ModelSolutionUpdateChecker): its release channel, weekly release day and time ("HH:mm") in its
    /// time zone, the next scheduled release and the last one. Times of the service are UTC.
    /// </summary>
    public class TenantInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("releaseChannel")]
        public ReleaseChannelReference ReleaseChannel { get; set; }

        [JsonProperty("releaseDay")]
        public DayOfWeek ReleaseDay { get; set; }

        [JsonProperty("releaseTime")]
        public string ReleaseTime { get; set; }

        [JsonProperty("timeZone")]
        public string TimeZone { get; set; }

        [JsonProperty("lastReleaseTimeZone")]
        public string LastReleaseTimeZone { get; set; }

        [JsonProperty("nextScheduledRelease")]
        public ScheduledRelease NextScheduledRelease { get; set; }

        [JsonProperty("lastRelease")]
        public DateTimeOffset? LastRelease { get; set; }
    }

    /// <summary>
    /// A release scheduled for a tenant: when it runs, and the latest time it may be moved to.
    /// </summary>
    public class ScheduledRelease
    {
        [JsonProperty("scheduled")]
        public DateTimeOffset? Scheduled { get; set; }

        [JsonProperty("releaseLimit")]
        public DateTimeOffset? ReleaseLimit { get; set; }
    }

    /// <summary>
    /// A release channel as a tenant refers to it.
    /// </summary>
    public class ReleaseChannelReference
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// A release channel of the upgrade service.
    /// </summary>
    public class ReleaseChannel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
