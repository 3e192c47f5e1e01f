/*
 * Runs the model solution update checker three times against a mocked clock. It checks that, with
 * no upgrade-service tenant configured, each organization's models are updated only after the
 * weekly fallback time has passed, and only once that week. Reassigning the captured now variable
 * between runs moves time for the checker. The read-only-solutions, tenant-id and
 * interval-override settings all share one in-memory store, so each of them reads its default.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using NodaTime;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.ModelUpdate;
using Pelvazo.DependencyInjection.Autofac;
using Serilog.Core;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ModelSolutionUpdateCheckerTests
    {
        // The portal's repeated-task runner calls the checker every few hours; with no upgrade-service tenant the
        // solution update runs for every organization once a week, at the fallback day and time (Sunday 6pm).
        [Fact]
        public async Task Each_organizations_models_are_updated_once_the_weekly_fallback_time_has_passed()
        {
            var now = Instant.FromUtc(2026, 12, 12, 12, 0); // a Saturday
            var clock = new Mock<IClock>();
            // Returns is given a lambda, so each call reads the current value of now rather than
            // the value it had at setup.
            clock.Setup(c => c.GetCurrentInstant()).Returns(() => now);
            var store = new SettingsStore();
            var organization = new Organization { Id = Guid.NewGuid() };
            var updater = new Mock<IOrganizationModelUpdater>();
            updater.Setup(u => u.UpdateOrganizationModels(It.IsAny<Organization>())).Returns(Task.CompletedTask);
            var builder = new AutofacContainerBuilder();
            builder.RegisterInstance(updater.Object).As<IOrganizationModelUpdater>();
            // Any tenant time zone string parses as UTC, so the Sunday 6pm fallback is compared in
            // UTC.
            var checker = new ModelSolutionUpdateChecker(
                builder.Build(),
                Mock.Of<IPersistenceManager>(p => p.AllOrganizations == new[] { organization }),
                new UpdateReadOnlySolutions(store), new TenantId(store), Mock.Of<Pelvazo.UpgradeService.V3.ITenants>(),
                clock.Object, Mock.Of<IIsInCloudSetting>(), new ModelUpgradeIntervalOverrideSetting(store),
                Mock.Of<ITenantTimeZone>(z => z.ParseOrDefault(It.IsAny<string>()) == DateTimeZone.Utc),
                Logger.None);

            await checker.Run(CancellationToken.None);
            // The first run, on Saturday, comes before the fallback time, so nothing is updated
            // yet. This run, past Sunday 6pm, is the one expected to update.
            now = Instant.FromUtc(2026, 12, 13, 18, 30); // Sunday, after 6pm
            await checker.Run(CancellationToken.None);
            now = Instant.FromUtc(2026, 12, 13, 21, 30);
            // A third run later the same evening must not update again; the Times.Once check below
            // catches a second call.
            await checker.Run(CancellationToken.None);

            updater.Verify(u => u.UpdateOrganizationModels(organization), Times.Once);
            // The checker asks to be run every 180 minutes.
            Assert.Equal(TimeSpan.FromMinutes(180), checker.Interval);
        }

        /// <summary>
        /// In-memory settings store. An unknown key reads as null, so every setting takes its
        /// default, and ChangeSettings throws, so any attempt by the checker to write settings
        /// would fail the test.
        /// </summary>
        private class SettingsStore : ISystemSettingsStore
        {
            private readonly Dictionary<string, string> values = new();
            public string GetSetting(ISetting setting) => values.TryGetValue(setting.Key, out var v) ? v : null;
            public void RemoveSetting(string key) => values.Remove(key);
            public void ChangeSettings(Action<ISettingWriter> doChanges) => throw new NotSupportedException();
        }
    }
}
