/*
 * Checks that rescheduling a tenant's upgrade turns the local time the user gives into UTC with
 * the tenant's time zone, and calls the schedule only when the release actually moves. The tenant
 * lookup reports a release already booked at 02:00 UTC on 4 January 2026 in Europe/Oslo, which is
 * UTC+1 in winter.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers.UpgradeService;
using Moq;
using NodaTime;
using Pelvazo.UpgradeService.V3;
using Pelvazo.UpgradeService.V3.Models;
using TenantInfo = Pelvazo.UpgradeService.V3.Models.TenantInfo;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class MaintenanceSchedulingTests
    {
        [Fact]
        public async Task ARescheduledUpgradeIsSentInUtcOnlyWhenItMoves()
        {
            var oslo = DateTimeZoneProviders.Tzdb["Europe/Oslo"];
            var tenants = new Mock<ITenants>();
            // This is the stored schedule that each requested time is compared against after
            // conversion.
            tenants.Setup(t => t.GetAsync("t1", It.IsAny<CancellationToken>())).ReturnsAsync(new TenantInfo
            {
                Id = "t1", ReleaseChannel = new ReleaseChannelReference { Name = "Default" }, ReleaseDay = "Sunday", ReleaseTime = "02:00",
                TimeZone = oslo.Id, NextScheduledRelease = new ScheduledRelease { Scheduled = new DateTimeOffset(2026, 1, 4, 2, 0, 0, TimeSpan.Zero) },
            });
            var schedule = new Mock<ISchedule>();
            // The clock is an empty mock, and every time zone string parses to Oslo.
            var service = new MaintenanceSchedulingService(tenants.Object, Mock.Of<IReleaseChannels>(), schedule.Object, Mock.Of<Pelvazo.Time.IClock>(),
                                                           DateTimeZoneProviders.Tzdb, Mock.Of<ITenantTimeZone>(z => z.ParseOrDefault(It.IsAny<string>()) == oslo));

            // 03:00 in Oslo in January is the 02:00 UTC already scheduled.
            var unchanged = await service.RescheduleTenantUpgrade(new Tenant { Id = "t1", TimeZone = oslo.Id, NextScheduledRelease = new DateTime(2026, 1, 4, 3, 0, 0) }, CancellationToken.None);
            // Strict check: an unchanged time must reach no member of the schedule at all.
            schedule.VerifyNoOtherCalls();
            // The returned tenant keeps the local time it was given, not the UTC value.
            Assert.Equal(new DateTime(2026, 1, 4, 3, 0, 0), unchanged.NextScheduledRelease);

            await service.RescheduleTenantUpgrade(new Tenant { Id = "t1", TimeZone = oslo.Id, NextScheduledRelease = new DateTime(2026, 1, 4, 5, 30, 0) }, CancellationToken.None);
            // 05:30 in Oslo minus one hour is 04:30 UTC; the call must carry that UTC time, the
            // "Default" channel and the "Manual" marker.
            schedule.Verify(s => s.ScheduleReleaseForSingleTenantAsync("Default", "t1", new DateTime(2026, 1, 4, 4, 30, 0, DateTimeKind.Utc), "Manual", It.IsAny<CancellationToken>()));
        }
    }
}
