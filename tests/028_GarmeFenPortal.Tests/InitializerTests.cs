/*
 * Tests ApplicationInitializer's start-up decisions. It checks when initialization is needed, when
 * the administrator must confirm it, when the persistence upgrade runs, and how a failed upgrade
 * or an unsuitable database version is reported. System settings live in an in-memory dictionary
 * that both the settings store mock and the version helpers read and write. The application
 * upgrade always reports that nothing is required. The persistence upgrade runs in the background,
 * so the tests wait on events that the status observer sets as it records each status change.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GarmeFen.Core;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Settings.New;
using Moq;
using Serilog.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class InitializerTests
    {
        /// <summary>
        /// Settings store keyed by setting key. A missing "ProductVersion" key means the database
        /// has never been stamped with a version.
        /// </summary>
        private readonly Dictionary<string, string> _settings = new Dictionary<string, string>();
        private readonly Mock<IPersistenceUpgrader> _upgrader = new Mock<IPersistenceUpgrader>();
        private readonly Mock<IDatabaseConfigurationStore> _databaseConfig = new Mock<IDatabaseConfigurationStore>();
        private readonly Observer _observer = new Observer();
        /// <summary>
        /// Receives every status change and passes it to the observer.
        /// </summary>
        private readonly AppStartupStatus _status;
        private readonly ApplicationInitializer _initializer;

        public InitializerTests()
        {
            var store = new Mock<ISystemSettingsStore>();
            // A missing key reads as null, not as an exception.
            store.Setup(s => s.GetSetting(It.IsAny<ISetting>())).Returns((ISetting s) => _settings.TryGetValue(s.Key, out var v) ? v : null);
            var writer = new Mock<ISettingWriter>();
            // Writes go straight into the dictionary. The secure flag is accepted and ignored.
            writer.Setup(w => w.Write(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<bool>()))
                  .Callback((string key, string value, bool secure) => _settings[key] = value);
            // ChangeSettings runs the caller's action at once with the writer, so a change is
            // visible to the next read.
            store.Setup(s => s.ChangeSettings(It.IsAny<Action<ISettingWriter>>()))
                 .Callback((Action<ISettingWriter> change) => change(writer.Object));
            _status = new AppStartupStatus(Logger.None, new IAppStartupStatusObserver[] { _observer });
            // The application upgrade (its own tests: ApplicationUpgraderTests, ApplicationUpgradeStartTests) finds nothing to do.
            var runner = new Mock<Pelvazo.Threading.IForegroundRunner>();
            // The runner calls the completion callback synchronously with NoUpgradeRequired and
            // returns an already completed task, so the initializer moves straight on to the
            // persistence step.
            runner.Setup(r => r.Run<TimedApplicationUpgrader, Action<InitializationInfo>>(It.IsAny<Action<InitializationInfo>>()))
                  .Callback((Action<InitializationInfo> done) => done(InitializationInfo.NoUpgradeRequired())).Returns(System.Threading.Tasks.Task.CompletedTask);
            // The database always reports as online. All version helpers and ExternalUrl read the
            // same store, so a version written during the upgrade is the one they read afterwards.
            _initializer = new ApplicationInitializer(_status, _databaseConfig.Object, Mock.Of<IAppDatabaseOnlineStatus>(o => o.IsOnline),
                new DatabaseProductVersion(store.Object), new DatabaseVersion(store.Object), new MarketingVersion(store.Object), ProductInformation.Current, _upgrader.Object, runner.Object, store.Object, new ExternalUrl(store.Object), Logger.None);
        }

        /// <summary>
        /// A non-null connection makes the initializer treat a database as configured. A null
        /// storedVersion leaves the version unset, as for a new database.
        /// </summary>
        private void ConfigureDatabase(string storedVersion)
        {
            _databaseConfig.Setup(c => c.DatabaseConfiguration).Returns(new DatabaseConfiguration("Data Source=localhost;Initial Catalog=portal;Integrated Security=True"));
            if (storedVersion != null)
                _settings["ProductVersion"] = storedVersion;
        }

        [Fact]
        public void WithNoDatabaseTheStartStaysUninitialized()
        {
            // Here DatabaseConfiguration is never set up, so the loose mock returns null and there
            // is nothing to initialize.
            Assert.Equal(InitializationResult.NoInitializationRequired, _initializer.InitializeIfRequired(false));
            Assert.Equal(InitializationStatus.Uninitialized, _status.Status);
            Assert.False(_initializer.DatabaseRequiresUpgrade);
            _upgrader.Verify(u => u.Upgrade(), Times.Never);
        }

        [Fact]
        public void ANewDatabaseIsUpgradedOnceConfirmedAndTheStartCompletes()
        {
            ConfigureDatabase(null);

            // Without the initializing flag, a new database only asks for confirmation. The second
            // call, with confirmation given, starts the work.
            Assert.Equal(InitializationResult.ConfirmationRequired, _initializer.InitializeIfRequired(false));
            Assert.Equal(InitializationResult.InitializationStarted, _initializer.InitializeIfRequired(initializing: true));

            // The upgrade runs on another thread, so the test waits up to ten seconds for the
            // Complete status before it checks anything else.
            Assert.True(_observer.Completed.Wait(TimeSpan.FromSeconds(10)));
            // The statuses must arrive in exactly this order. Any extra or reordered status fails
            // the test.
            Assert.Equal("Uninitialized PersistenceUpgrading PersistenceUpgraded Complete", string.Join(" ", _observer.Seen));
            _upgrader.Verify(u => u.Upgrade(), Times.Once);
            // After a successful upgrade the build version is stored as the product version. This
            // is what makes the next call find nothing to do.
            Assert.Equal(ProductInformation.Current.BuildVersionNumber.ToString(), _settings["ProductVersion"]);
            Assert.True(_initializer.IsInitialized);
            Assert.Equal(InitializationResult.NoInitializationRequired, _initializer.InitializeIfRequired(false));
        }

        [Fact]
        public void AFailedUpgradeGoesBackToUninitialized()
        {
            ConfigureDatabase(null);
            // The persistence upgrade fails partway.
            _upgrader.Setup(u => u.Upgrade()).Throws(new PersistenceException("script failed"));

            Assert.Equal(InitializationResult.InitializationStarted, _initializer.InitializeIfRequired(true));

            // The initializer falls back to Uninitialized after an earlier status. BackToStart is
            // set when that happens.
            Assert.True(_observer.BackToStart.Wait(TimeSpan.FromSeconds(10)));
            Assert.False(_initializer.IsInitialized);
            // No version was written, so the next start will try the upgrade again.
            Assert.False(_settings.ContainsKey("ProductVersion"));
        }

        /// <summary>
        /// A stored version above this build's means the application is behind the database. A
        /// version below every supported one means the database is too old to upgrade. Neither case
        /// upgrades.
        /// </summary>
        [Theory]
        [InlineData("999.0.0.0", InitializationResult.ApplicationRequiresUpgrade)]
        [InlineData("0.1", InitializationResult.DatabaseIsTooOld)]
        public void ADatabaseThisBuildCantTakeIsReported(string storedVersion, InitializationResult expected)
        {
            ConfigureDatabase(storedVersion);

            Assert.Equal(expected, _initializer.InitializeIfRequired(true));
            // An unsuitable version is reported as a result, not flagged as an upgrade.
            Assert.False(_initializer.DatabaseRequiresUpgrade);
            _upgrader.Verify(u => u.Upgrade(), Times.Never);
        }

        /// <summary>
        /// Records each status change. Updates can come from the upgrade thread while the test
        /// thread reads, so the list is guarded by a lock.
        /// </summary>
        private class Observer : IAppStartupStatusObserver
        {
            public readonly List<InitializationStatus> Seen = new List<InitializationStatus>();
            public readonly ManualResetEventSlim Completed = new ManualResetEventSlim();
            public readonly ManualResetEventSlim BackToStart = new ManualResetEventSlim();

            public void OnNext(InitializationStatus status)
            {
                lock (Seen)
                {
                    // A status is counted as a fall-back only when it is Uninitialized and another
                    // status has already been seen, so the initial Uninitialized does not trigger
                    // it.
                    if (Seen.Count > 0 && status == InitializationStatus.Uninitialized)
                        BackToStart.Set();
                    Seen.Add(status);
                }
                // Completed is set after the status has been recorded, so a test woken by it
                // always sees the full sequence.
                if (status == InitializationStatus.Complete)
                    Completed.Set();
            }
        }
    }
}
