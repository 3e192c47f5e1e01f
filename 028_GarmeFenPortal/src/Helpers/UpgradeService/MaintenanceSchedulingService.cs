/*
 * Bridges the portal's Tenant view and the upgrade service's TenantInfo through ITenants,
 * IReleaseChannels and ISchedule. Reads load TenantInfo, resolve the tenant's zone and turn stored
 * UTC instants into zone wall times. Writes convert the other way, call the service, then reload
 * through GetTenant so the caller sees what was stored. RescheduleTenantUpgrade is the exception:
 * without a requested time it returns its input unchanged. Failures of the remote calls are
 * rethrown as UpgradeServiceTenantException with a localized message.
 */
using System;
using System.Linq;
using NodaTime;
using NodaTime.Text;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Time;
using IClock = Pelvazo.Time.IClock;
using TenantInfo = Pelvazo.UpgradeService.V3.Models.TenantInfo;
using Pelvazo.UpgradeService.V3.Models;
using Pelvazo.UpgradeService.V3;
using Pelvazo.Text;
using GarmeFen.Core;
using GarmeFen.Portal.Controls.Settings;
using GarmeFen.Portal.Controllers;

namespace GarmeFen.Portal.Helpers.UpgradeService
{
    public class MaintenanceSchedulingService : IMaintenanceSchedulingService
    {
        private readonly ITenants _tenantsService;
        private readonly IReleaseChannels _releaseChannelsService;
        private readonly ISchedule _scheduleService;
        private readonly IClock _clock;
        private readonly IDateTimeZoneProvider _timeZoneProvider;
        private readonly ITenantTimeZone _tenantTimeZone;

        public MaintenanceSchedulingService(ITenants tenantsService, IReleaseChannels releaseChannelsService, 
            ISchedule scheduleService, IClock clock, IDateTimeZoneProvider timeZoneProvider, ITenantTimeZone tenantTimeZone)
        {
            _tenantsService = tenantsService;
            _releaseChannelsService = releaseChannelsService;
            _scheduleService = scheduleService;
            _clock = clock;
            _timeZoneProvider = timeZoneProvider;
            _tenantTimeZone = tenantTimeZone;
        }

        /// <summary>
        /// The pattern is rebuilt on each access and formats yyyy-MM-dd HH:mm:ss with the invariant
        /// culture. GetLastRelease reuses only its PatternText.
        /// </summary>
        private ZonedDateTimePattern DateTimePattern => 
            ZonedDateTimePattern.CreateWithInvariantCulture("yyyy-MM-dd HH:mm:ss", _timeZoneProvider);

        /// <summary>
        /// Any failure from GetAsync, cancellation included, is wrapped so callers see a single
        /// exception type.
        /// </summary>
        private async Task<TenantInfo> LoadTenant(string tenantId, CancellationToken cancellationToken)
        {
            try
            {
                return await _tenantsService.GetAsync(tenantId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                throw new UpgradeServiceTenantException(SettingsText.Exception_GetTenant, e);
            }
        }

        public async Task<Tenant> GetTenant(string tenantId, 
            CancellationToken cancellationToken)
        {
            var apiTenant = await LoadTenant(tenantId, cancellationToken).ConfigureAwait(false);

            var timeZone = TimeZone(apiTenant.TimeZone);

            // Channel names that do not parse, such as "Early Access", become Default. ReleaseDay
            // must be an exact UpdateDay name, or Enum.Parse throws outside any wrapping.
            return new Tenant
            {
                Id = tenantId,
                NextScheduledRelease = GetNextScheduledReleaseInZone(apiTenant, timeZone),
                ReleaseChannel = GetReleaseChannelEnum(apiTenant.ReleaseChannel.Name),
                ReleaseDay = (UpdateDay) Enum.Parse(typeof(UpdateDay), apiTenant.ReleaseDay),
                ReleaseTime = GetReleaseTimeDate(apiTenant.ReleaseTime),
                MaximumScheduledTime = GetNextReleaseLimit(apiTenant, timeZone),
                LastRelease = GetLastRelease(apiTenant, timeZone),
                TimeZone = timeZone.Id,
                LastReleaseTimeZone = apiTenant.LastReleaseTimeZone
            };
        }

        public async Task<Tenant> UpdateTenant(Tenant tenant, 
            CancellationToken cancellationToken)
        {
            // The id that gets saved is the resolved DateTimeZone's Id, not the raw string the
            // client sent.
            var tenantTimeZone = TimeZone(tenant.TimeZone);

            var apiTenant = await LoadTenant(tenant.Id, cancellationToken)
                .ConfigureAwait(false);

            var tenantReleaseChannel = tenant.ReleaseChannel.ToString();
            var tenantReleaseDay = tenant.ReleaseDay.ToString();
            // Parses the string GetTenant produced, for example "0001-01-01 14:30:00", and keeps
            // only "14:30", so seconds are dropped.
            var tenantReleaseTime = DateTime.Parse(tenant.ReleaseTime).ToString("HH:mm");
            var releaseChannelUpdated = ReleaseChannelUpdated(apiTenant.ReleaseChannel.Name, tenantReleaseChannel);

            // SaveAsync is skipped when channel, day, time and zone all match the loaded tenant.
            if (PreferencesUpdated(apiTenant, releaseChannelUpdated, tenantReleaseDay, tenantReleaseTime, tenantTimeZone.Id))
            {
                // Only a changed channel needs the lookup, because the stored value is a reference
                // carrying both Id and Name.
                if (releaseChannelUpdated)
                    apiTenant.ReleaseChannel = await GetReleaseChannelReference(tenantReleaseChannel, cancellationToken).ConfigureAwait(false);

                apiTenant.ReleaseDay = tenantReleaseDay;
                apiTenant.ReleaseTime = tenantReleaseTime;
                apiTenant.TimeZone = tenantTimeZone.Id;

                try
                {
                    await _tenantsService.SaveAsync(apiTenant, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    throw new UpgradeServiceTenantException(SettingsText.Exception_UpdateTenant, e);
                }
            }

            // Reloads instead of returning the input, so derived fields reflect what the service
            // stored.
            return await GetTenant(tenant.Id, cancellationToken).ConfigureAwait(false);
        }

        public async Task<Tenant> RescheduleTenantUpgrade(Tenant tenant, 
            CancellationToken cancellationToken)
        {
            // With no requested time there is nothing to send, so the input is returned without
            // loading the tenant.
            if (!tenant.NextScheduledRelease.HasValue)
                return tenant;

            var tenantTimeZone = TimeZone(tenant.TimeZone);

            var apiTenant = await LoadTenant(tenant.Id, cancellationToken).ConfigureAwait(false);

            // The client's time is a wall time in the tenant's zone. It is converted to UTC and
            // compared with the stored instant.
            var newScheduleUtc = GetUpdatedScheduleInUtc(tenant.NextScheduledRelease.Value, tenantTimeZone, 
                apiTenant.NextScheduledRelease?.Scheduled);

            // Null means the new time equals the current schedule to the second, so no call is
            // made.
            if (newScheduleUtc.HasValue)
            {
                // The channel comes from the stored tenant. The client's MaximumScheduledTime is
                // used only in the failure message.
                await UpdateReleaseSchedule(newScheduleUtc.Value, tenant.Id, apiTenant.ReleaseChannel.Name, 
                    tenant.MaximumScheduledTime, tenantTimeZone, cancellationToken).ConfigureAwait(false);
            }

            return await GetTenant(tenant.Id, cancellationToken).ConfigureAwait(false);
        }

        public async Task<Tenant> UpgradeTenantNow(Tenant tenant, 
            CancellationToken cancellationToken)
        {
            var tenantTimeZone = TimeZone(tenant.TimeZone);

            var apiTenant = await LoadTenant(tenant.Id, cancellationToken).ConfigureAwait(false);

            // Schedules the upgrade five minutes after the injected clock's current UTC time, not
            // at once.
            await UpdateReleaseSchedule(_clock.UtcNow.AddMinutes(5), tenant.Id, apiTenant.ReleaseChannel.Name, 
                tenant.MaximumScheduledTime, tenantTimeZone, cancellationToken).ConfigureAwait(false);

            return await GetTenant(tenant.Id, cancellationToken).ConfigureAwait(false);
        }

        private DateTimeZone TimeZone(string timeZoneId) => _tenantTimeZone.ParseOrDefault(timeZoneId);

        /// <summary>
        /// Every request is tagged triggeredBy "Manual". On failure, the message shows the
        /// requested time converted back into the tenant's zone, followed by the limit.
        /// </summary>
        private async Task UpdateReleaseSchedule(DateTime newUpdateScheduleUtc, string tenantId, string releaseChannel, 
            DateTime releaseLimitInZone, 
            DateTimeZone timeZone, CancellationToken cancellationToken)
        {
            try
            {
                await _scheduleService.ScheduleReleaseForSingleTenantAsync(releaseChannel, tenantId, 
                    newUpdateScheduleUtc, triggeredBy: "Manual", cancellationToken: cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                throw new UpgradeServiceTenantException(
                    SettingsText.Exception_DelayedScheduleUpdate.FormatWith(ZonedUtcTimeInZone(newUpdateScheduleUtc, 
                        timeZone), releaseLimitInZone), e);
            }
        }

        /// <summary>
        /// Names that fail to parse fall back to Default.
        /// </summary>
        private static ReleaseChannelId GetReleaseChannelEnum(string releaseChannel) => 
            Enum.TryParse(releaseChannel, out ReleaseChannelId channel) 
                ? channel 
                : ReleaseChannelId.Default;

        /// <summary>
        /// Anchors the time of day on 0001-01-01 and formats it in UTC without conversion. For
        /// example, "14:30" becomes "0001-01-01 14:30:00".
        /// </summary>
        private string GetReleaseTimeDate(string time)
        {
            var timeSpan = TimeSpan.Parse(time);
            var dateSpan = new DateTime().Add(timeSpan);

            return DateTimePattern.Format(LocalDateTime.FromDateTime(dateSpan).InUtc());
        }

        private static DateTime? GetNextScheduledReleaseInZone(TenantInfo apiTenant, DateTimeZone timeZone)
        {
            // The offset's DateTime part is read as a UTC wall time and then shifted into the
            // zone.
            var nextRelease = apiTenant.NextScheduledRelease?.Scheduled;

            return nextRelease == null 
                ? (DateTime?) null 
                : ZonedUtcTimeInZone(nextRelease.Value.DateTime, timeZone);
        }

        /// <summary>
        /// A limit whose date is DateTime.MaxValue's date is returned unconverted, keeping the
        /// sentinel intact. A missing limit also yields DateTime.MaxValue.
        /// </summary>
        private static DateTime GetNextReleaseLimit(TenantInfo apiTenant, DateTimeZone timeZone)
        {
            var nextRelease = apiTenant.NextScheduledRelease?.ReleaseLimit;

            return nextRelease.HasValue 
                ? nextRelease.Value.Date < DateTime.MaxValue.Date 
                    ? ZonedUtcTimeInZone(nextRelease.Value.DateTime, timeZone) 
                    : nextRelease.Value.DateTime
                : DateTime.MaxValue;
        }

        /// <summary>
        /// For example, 09:00 local in a UTC+2 zone becomes 07:00 UTC. If the stored schedule is
        /// also 07:00:00, the result is null.
        /// </summary>
        private static DateTime? GetUpdatedScheduleInUtc(DateTime newScheduleLocal, DateTimeZone timeZone, DateTimeOffset? previousScheduleUtc)
        {
            var newScheduleUtc = ZonedLocalTimeInUtc(newScheduleLocal, timeZone);

            if (!previousScheduleUtc.HasValue)
                return newScheduleUtc;

            return !DatesEquivalent(newScheduleUtc, previousScheduleUtc.Value)
                ? newScheduleUtc
                : (DateTime?) null;
        }

        /// <summary>
        /// Compares date, hour, minute and second only, so sub-second parts are ignored. The
        /// offset's own local fields are used, so a match assumes both sides are in UTC.
        /// </summary>
        private static bool DatesEquivalent(DateTime newSchedule, DateTimeOffset currentSchedule)
        {
            var date = newSchedule.Date;
            var hour = newSchedule.Hour;
            var minute = newSchedule.Minute;
            var second = newSchedule.Second;

            var dto = currentSchedule;

            return (date == dto.Date)
                    && (hour == dto.Hour)
                    && (minute == dto.Minute)
                    && (second == dto.Second);
        }

        /// <summary>
        /// Treats the input as UTC whatever its Kind and returns the zone's wall time with
        /// Unspecified kind. For example, 12:00 in a UTC-5 zone gives 07:00.
        /// </summary>
        private static DateTime ZonedUtcTimeInZone(DateTime dateTimeUtc, DateTimeZone timeZone) 
            => LocalDateTime.FromDateTime(dateTimeUtc).InUtc().WithZone(timeZone).ToDateTimeUnspecified();

        /// <summary>
        /// InZoneStrictly throws for local times that are skipped or ambiguous at a daylight-saving
        /// change, so such requests fail here.
        /// </summary>
        private static DateTime ZonedLocalTimeInUtc(DateTime dateTimeLocal, DateTimeZone timeZone) => 
            LocalDateTime.FromDateTime(dateTimeLocal).InZoneStrictly(timeZone).ToDateTimeUtc();

        /// <summary>
        /// Returns an empty string when there is no last release. Otherwise it returns the zoned
        /// time formatted with the shared pattern text.
        /// </summary>
        private string GetLastRelease(TenantInfo apiTenant, DateTimeZone timeZone)
        {
            var lastRelease = apiTenant.LastRelease;

            return lastRelease == null 
                ? string.Empty 
                : ZonedUtcTimeInZone(lastRelease.Value.DateTime, timeZone).ToString(DateTimePattern.PatternText);
        }

        /// <summary>
        /// Time is compared as HH:mm text, so a stored value in any other form counts as a change.
        /// </summary>
        private static bool PreferencesUpdated(TenantInfo apiTenant, bool releaseChannelUpdated, 
            string updateDay, string releaseTime, string timeZone) =>
            releaseChannelUpdated
            || apiTenant.ReleaseDay != updateDay
            || apiTenant.ReleaseTime != releaseTime
            || timeZone != apiTenant.TimeZone;

        /// <summary>
        /// Early Access and Testing tenants display as Default, so choosing Default keeps their
        /// channel. Only a switch to Manual counts as a change for them.
        /// </summary>
        private static bool ReleaseChannelUpdated(string oldChannel, string newChannel)
        {
            if (oldChannel == "Early Access" || oldChannel == "Testing")
                return newChannel == ReleaseChannelId.Manual.ToString();

            return oldChannel != newChannel;
        }

        /// <summary>
        /// Any failure, including a name with no match, surfaces as UpgradeServiceTenantException
        /// with the update message.
        /// </summary>
        private async Task<ReleaseChannelReference> GetReleaseChannelReference(string channelName, 
            CancellationToken cancellationToken)
        {
            try
            {
                var releaseChannels = await _releaseChannelsService.GetAsync(cancellationToken).ConfigureAwait(false);
                var releaseChannel = releaseChannels.FirstOrDefault(c => c.Name == channelName);

                if (releaseChannel == null)
                    throw new Exception("The specified release channel could not be found");

                return new ReleaseChannelReference
                {
                    Id = releaseChannel.Id,
                    Name = releaseChannel.Name
                };
            }
            catch (Exception e)
            {
                throw new UpgradeServiceTenantException(SettingsText.Exception_UpdateTenant, e);
            }
        }
    }

    /// <summary>
    /// Carries a localized message, with the underlying remote error kept as InnerException.
    /// </summary>
    public class UpgradeServiceTenantException : Exception
    {
        public UpgradeServiceTenantException(string message)
            :base(message)
        {
        }

        public UpgradeServiceTenantException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
