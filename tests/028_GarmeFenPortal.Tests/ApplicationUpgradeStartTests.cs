/*
 * Runs the portal's own application initializer from start to finish on a stubbed database and
 * records what it does. The constructor builds the container with a dictionary-backed settings
 * store, recording upgraders and an AppStartupStatus. Its Observer collects each status and sets
 * _settled when the run ends, either at Complete or back at Uninitialized. Each test starts an
 * initialization and waits on _settled. It then checks the run order in _ran, the status sequence
 * in _seen and the versions written back to _settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GarmeFen.Core;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using Moq;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;
using Serilog.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // The start's upgrade step as the portal's container joins it: with a database older than this build, the
    // initializer upgrades the schema, then runs the application upgrade (TimedApplicationUpgrader over
    // ApplicationUpgrader: settings, system upgraders and contents from the stored database version, resources, external
    // resources), each once, stores this build's version, database version and marketing version and completes. The
    // database stands in: its settings are a dictionary, the schema, contents and resources upgraders record their runs,
    // and a system upgrader from database version 75 (the highest any upgrader in the tree starts from) records its own.
    [Collection("PortalStatics")]
    public class ApplicationUpgradeStartTests
    {
        /// <summary>
        /// Written from the initializer's worker through the writer mock and read by the tests, so
        /// both sides lock it.
        /// </summary>
        private readonly Dictionary<string, string> _settings = new Dictionary<string, string>();
        /// <summary>
        /// Upgrader runs in the order they happened, compared later as one joined string.
        /// </summary>
        private readonly List<string> _ran = new List<string>();
        private readonly Mock<IAllResourcesUpgrader> _resources = new Mock<IAllResourcesUpgrader>();
        /// <summary>
        /// Set by Observer when a run ends; the tests wait on it with a 30 second limit because the
        /// initialization runs asynchronously.
        /// </summary>
        private readonly ManualResetEventSlim _settled = new ManualResetEventSlim();
        /// <summary>
        /// Every status reported, in order; Observer adds to it under a lock.
        /// </summary>
        private readonly List<InitializationStatus> _seen = new List<InitializationStatus>();
        private readonly IApplicationInitializer _initializer;
        private readonly IContainer _container;

        public ApplicationUpgradeStartTests()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<Pelvazo.Web.Core.IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());

            var store = new Mock<ISystemSettingsStore>();
            // A key that was never stored gives null.
            store.Setup(s => s.GetSetting(It.IsAny<ISetting>())).Returns((ISetting s) => { lock (_settings) return _settings.TryGetValue(s.Key, out var v) ? v : null; });
            var writer = new Mock<ISettingWriter>();
            writer.Setup(w => w.Write(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<bool>()))
                  .Callback((string key, string value, bool secure) => { lock (_settings) _settings[key] = value; });
            // ChangeSettings runs the caller's change at once against the writer mock, so every
            // write lands in _settings.
            store.Setup(s => s.ChangeSettings(It.IsAny<Action<ISettingWriter>>())).Callback((Action<ISettingWriter> change) => change(writer.Object));
            builder.RegisterInstance(store.Object).As<ISystemSettingsStore>();
            builder.RegisterInstance(Mock.Of<IDatabaseConfigurationStore>(c => c.DatabaseConfiguration == new DatabaseConfiguration("Data Source=localhost;Initial Catalog=portal;Integrated Security=True")))
                   .As<IDatabaseConfigurationStore>();
            builder.RegisterInstance(Mock.Of<IAppDatabaseOnlineStatus>(o => o.IsOnline)).As<IAppDatabaseOnlineStatus>();
            builder.RegisterInstance(Mock.Of<IPersistenceManager>(p => p.AllOrganizations == Enumerable.Empty<GarmeFen.Core.Security.Organization>())).As<IPersistenceManager>();
            var schema = new Mock<IPersistenceUpgrader>();
            schema.Setup(s => s.Upgrade()).Callback(() => _ran.Add("schema"));
            builder.RegisterInstance(schema.Object).As<IPersistenceUpgrader>();
            var contents = new Mock<IAllContentsUpgrader>();
            contents.Setup(c => c.Upgrade(It.IsAny<int>())).Callback((int from) => _ran.Add("contents from " + from));
            builder.RegisterInstance(contents.Object).As<IAllContentsUpgrader>();
            // Returns no report ids; the failure test replaces this setup with a throw.
            _resources.Setup(r => r.Upgrade()).Callback(() => _ran.Add("resources")).Returns(Array.Empty<Guid>());
            builder.RegisterInstance(_resources.Object).As<IAllResourcesUpgrader>();
            var system = new Mock<ISystemUpgrader>();
            // 75 matches the stored DatabaseVersion set below, so this upgrader runs on the first
            // start but not once the stored version has been raised.
            system.Setup(u => u.FromDatabaseVersion).Returns(75);
            system.Setup(u => u.Upgrade()).Callback(() => _ran.Add("system from 75"));
            builder.RegisterInstance(system.Object).As<ISystemUpgrader>();
            // Status changes go to Observer, which fills _seen and sets _settled.
            var status = new AppStartupStatus(Logger.None, new IAppStartupStatusObserver[] { new Observer(this) });
            builder.RegisterInstance(status).As<AppStartupStatus>();
            _container = builder.Build();
            _initializer = _container.Resolve<IApplicationInitializer>();

            // A database at the oldest version this build takes, whose stored database version only the last system upgrader starts from.
            _settings["ProductVersion"] = ProductInformation.Current.MinimumSupportedVersion.ToString();
            _settings["DatabaseVersion"] = "75";
        }

        [Fact]
        public void An_older_database_is_upgraded_schema_first_then_the_application_and_a_second_upgrade_runs_no_system_upgrader()
        {
            // The call only starts the work and returns InitializationStarted; the upgrade goes on
            // elsewhere until _settled is set.
            Assert.Equal(InitializationResult.InitializationStarted, _initializer.InitializeIfRequired(initializing: true));

            Assert.True(_settled.Wait(TimeSpan.FromSeconds(30)));
            // The schema goes first, then the system upgrader from 75, then contents starting from
            // the stored 75, then resources, each once.
            Assert.Equal("schema, system from 75, contents from 75, resources", string.Join(", ", _ran));
            Assert.Equal("Uninitialized PersistenceUpgrading PersistenceUpgraded Complete", string.Join(" ", _seen));
            Assert.Equal(ProductInformation.Current.BuildVersionNumber.ToString(), _settings["ProductVersion"]);
            Assert.Equal(StaticProductInformation.DatabaseVersion.ToString(), _settings["DatabaseVersion"]);
            Assert.Equal(ProductInformation.Current.MarketingVersion, _settings["ProductInformationalVersion"]);
            // The tracker is the container's instance, the same one the upgrader reports to, so it
            // reads 100 after a successful run.
            Assert.Equal(100, _container.Resolve<IApplicationUpgradeProgressTracker>().PercentComplete);

            // Started again with an older build number stored, as the next build finds it: the database has passed every system upgrader.
            _settings["ProductVersion"] = ProductInformation.Current.MinimumSupportedVersion.ToString();
            // The status is put back by hand so that the initializer will start again.
            _container.Resolve<AppStartupStatus>().Status = InitializationStatus.Uninitialized;
            _ran.Clear();
            // The reset comes after the status change, because Observer sets _settled on any
            // Uninitialized once _seen holds more than one entry.
            _settled.Reset();
            // Retries for up to 30 seconds until a call reports that a new initialization has
            // started.
            Assert.True(SpinWait.SpinUntil(() => _initializer.InitializeIfRequired(initializing: true) == InitializationResult.InitializationStarted, TimeSpan.FromSeconds(30)));
            Assert.True(_settled.Wait(TimeSpan.FromSeconds(30)));
            // No system upgrader runs, because the stored DatabaseVersion is now this build's.
            // Contents start from that version.
            Assert.Equal("schema, contents from " + StaticProductInformation.DatabaseVersion + ", resources", string.Join(", ", _ran));
        }

        [Fact]
        public void A_failed_application_upgrade_keeps_the_stored_version_and_goes_back_to_the_start()
        {
            // Replaces the constructor's setup, so the last step of the application upgrade
            // throws.
            _resources.Setup(r => r.Upgrade()).Throws(new InvalidOperationException("resource upgrade failed"));

            Assert.Equal(InitializationResult.InitializationStarted, _initializer.InitializeIfRequired(initializing: true));

            Assert.True(_settled.Wait(TimeSpan.FromSeconds(30)));
            // Complete never comes here, so it is the return to Uninitialized that sets _settled.
            Assert.Equal(InitializationStatus.Uninitialized, _seen.Last());
            Assert.DoesNotContain(InitializationStatus.Complete, _seen);
            // ProductVersion keeps the value set in the constructor; this build's version is
            // written only after a successful upgrade.
            Assert.Equal(ProductInformation.Current.MinimumSupportedVersion.ToString(), _settings["ProductVersion"]);
            Assert.True(_container.Resolve<IApplicationUpgradeProgressTracker>().HasFailed);
        }

        /// <summary>
        /// Receives status changes from AppStartupStatus, possibly on the initializer's thread,
        /// hence the lock. The Count &gt; 1 test skips the first Uninitialized and treats a later
        /// one as the run having gone back to the start.
        /// </summary>
        private class Observer(ApplicationUpgradeStartTests test) : IAppStartupStatusObserver
        {
            public void OnNext(InitializationStatus status)
            {
                lock (test._seen)
                {
                    test._seen.Add(status);
                    if (status == InitializationStatus.Complete || (status == InitializationStatus.Uninitialized && test._seen.Count > 1))
                        test._settled.Set();
                }
            }
        }
    }
}
