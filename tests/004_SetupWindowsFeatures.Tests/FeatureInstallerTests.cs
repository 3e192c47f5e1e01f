/*
 * Tests the Windows feature installer wired through Autofac. DismFeatureInstaller reads each
 * required feature's state from the process-wide DISM online image, enables only the features that
 * are off, in list order, and reports each step to a progress tracker. After all features succeed
 * it calls IAspNetRegiis once. On a client OS, a required feature missing from the image stops the
 * run before any change. Because the image is shared, the constructor clears it and parallel runs
 * are turned off. Each test seeds features with DismOnlineImage.AddFeature, installs, and reads
 * the image back through DismApi in FeatureStates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Microsoft.Dism;
using Setup.WindowsFeatures.Dism;
using Setup.WindowsFeatures.Modules;
using Xunit;

// The DISM stand-in's online image is one Windows image for the whole test process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Setup.WindowsFeatures.Tests
{
    public class FeatureInstallerTests
    {
        /// <summary>Every feature the set-up needs, dependencies first, as the required-features provider orders them.</summary>
        private static readonly string[] RequiredOnClient =
        {
            "NetFx4-AdvSrvs", "NetFx4Extended-ASPNET45", "IIS-WebServerRole", "IIS-WebServer", "IIS-ISAPIExtensions",
            "IIS-ISAPIFilter", "IIS-NetFxExtensibility45", "IIS-ASPNET45", "IIS-WindowsAuthentication",
            "IIS-HttpCompressionDynamic", "IIS-ApplicationInit", "IIS-WebSockets"
        };

        /// <summary>
        /// Fresh for every test, since xUnit builds a new instance of the class for each test.
        /// </summary>
        private readonly RecordingTracker _tracker = new RecordingTracker();
        private readonly RecordingAspNetRegiis _aspNetRegiis = new RecordingAspNetRegiis();

        public FeatureInstallerTests()
        {
            // Empties the shared image so that features seeded by an earlier test don't leak into
            // this one; this only holds with parallel runs turned off.
            DismOnlineImage.Clear();
        }

        /// <summary>
        /// Registers the real module, then replaces the OS check, IAspNetRegiis and the tracker
        /// with recorders; in Autofac the last registration wins, which the failing-feature test
        /// also relies on.
        /// </summary>
        private ContainerBuilder Builder(bool windowsServer)
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<WindowsFeaturesModule>();
            builder.RegisterInstance(new FixedWindowsVersion(windowsServer)).As<IWindowsVersion>();
            builder.RegisterInstance(_aspNetRegiis).As<IAspNetRegiis>();
            builder.RegisterInstance(_tracker).As<IFeatureInstallProgressTracker>();
            return builder;
        }

        private void Install(bool windowsServer)
        {
            // A new container for each run, so the second Install in the refusal test gets a fresh
            // object graph with the server flag.
            using (var container = Builder(windowsServer).Build())
                container.Resolve<DismFeatureInstaller>().Install();
        }

        [Fact]
        public void The_features_that_are_off_are_enabled_dependencies_first_then_ASP_NET_is_registered()
        {
            // Six of the twelve features are Staged (off) and the rest are Installed; only these
            // six are expected to be enabled, in list order, from NetFx4-AdvSrvs to
            // IIS-WebSockets.
            var off = new[] { "NetFx4-AdvSrvs", "IIS-WebServerRole", "IIS-WebServer", "IIS-ISAPIFilter", "IIS-ASPNET45", "IIS-WebSockets" };
            foreach (var name in RequiredOnClient)
                DismOnlineImage.AddFeature(name, off.Contains(name) ? DismPackageFeatureState.Staged : DismPackageFeatureState.Installed);

            Install(windowsServer: false);

            Assert.Equal(off, _tracker.Batch);
            // Leaving out progress updates, each enabled feature gets exactly one start and then
            // one done, with no interleaving between features.
            Assert.Equal(off.SelectMany(n => new[] { "start " + n, "done " + n }), _tracker.Events.Where(e => !e.StartsWith("update")));
            // Enabling reports progress through Update, reaching 100 percent for this feature.
            Assert.Contains("update IIS-WebServer 100", _tracker.Events);
            Assert.True(_tracker.DoneFeatures.All(f => f.Enabled && !f.RestartRequired));
            Assert.Equal(1, _aspNetRegiis.Runs);
            Assert.True(_tracker.IsInstalled);
            // All twelve features end up Installed: the six seeded that way plus the six that were
            // enabled.
            Assert.Equal(RequiredOnClient.Length, FeatureStates().Count(s => s == DismPackageFeatureState.Installed));
        }

        [Fact]
        public void A_client_Windows_without_the_NetFx4_services_is_refused_before_anything_is_enabled()
        {
            // Skip(1) leaves NetFx4-AdvSrvs out entirely, so it is absent from the image rather
            // than off.
            foreach (var name in RequiredOnClient.Skip(1))
                DismOnlineImage.AddFeature(name, DismPackageFeatureState.Staged);

            var refused = Assert.Throws<MissingWindowsFeaturesException>(() => Install(windowsServer: false));

            Assert.Contains("NetFx4-AdvSrvs", refused.Message);
            // The refusal comes before the tracker is told anything and before any feature changes
            // state.
            Assert.Empty(_tracker.Events);
            Assert.Equal(0, _aspNetRegiis.Runs);
            Assert.DoesNotContain(DismPackageFeatureState.Installed, FeatureStates());

            // On a server OS the same image passes the check, and the eleven present features, all
            // seeded Staged, are enabled.
            Install(windowsServer: true);

            Assert.True(_tracker.IsInstalled);
            Assert.Equal(RequiredOnClient.Length - 1, _tracker.DoneFeatures.Count);
        }

        [Fact]
        public void A_pending_install_counts_as_enabled_and_tells_that_a_restart_is_needed()
        {
            // One feature is InstallPending, one is Staged and the rest are Installed;
            // restartOnEnable makes enabling report that a restart is needed.
            foreach (var name in RequiredOnClient)
                DismOnlineImage.AddFeature(name,
                    name == "IIS-WebSockets" ? DismPackageFeatureState.InstallPending : name == "IIS-ApplicationInit" ? DismPackageFeatureState.Staged : DismPackageFeatureState.Installed,
                    restartOnEnable: true);

            Install(windowsServer: false);

            // The InstallPending feature is not enabled again, so only the Staged one reaches
            // Done, and it is flagged as needing a restart.
            var done = Assert.Single(_tracker.DoneFeatures);
            Assert.Equal("IIS-ApplicationInit", done.Name);
            Assert.True(done.Enabled);
            Assert.True(done.RestartRequired);
            Assert.True(_tracker.IsInstalled);
        }

        [Fact]
        public void The_first_feature_that_fails_stops_the_installation()
        {
            foreach (var name in RequiredOnClient)
                DismOnlineImage.AddFeature(name, DismPackageFeatureState.Staged);

            // Adds DismApiModule and a concrete DismFeatureManager for FailingFeatureManager to
            // wrap; because it is registered last, the wrapper is what IFeatureManager resolves
            // to.
            var builder = Builder(windowsServer: false);
            builder.RegisterModule<DismApiModule>();
            builder.RegisterType<DismFeatureManager>();
            builder.RegisterType<FailingFeatureManager>().As<IFeatureManager>();
            using (var container = builder.Build())
                container.Resolve<IFeatureInstaller>().Install();

            // NetFx4-AdvSrvs succeeds, then the second feature fails and the tracker gets fail
            // instead of done; no later feature is started.
            Assert.Equal(new[] { "start NetFx4-AdvSrvs", "done NetFx4-AdvSrvs", "start NetFx4Extended-ASPNET45", "fail NetFx4Extended-ASPNET45" },
                _tracker.Events.Where(e => !e.StartsWith("update")));
            Assert.Equal(0, _aspNetRegiis.Runs);
            // After a failure, neither aspnet registration nor Installed follows, and Install
            // returns without throwing.
            Assert.False(_tracker.IsInstalled);
        }

        /// <summary>
        /// Opens its own DISM session to read every feature's state; Shutdown in finally balances
        /// Initialize even if reading throws.
        /// </summary>
        private static IEnumerable<DismPackageFeatureState> FeatureStates()
        {
            DismApi.Initialize(DismLogLevel.LogErrors);
            try
            {
                using (var session = DismApi.OpenOnlineSession())
                    return DismApi.GetFeatures(session).Select(f => DismApi.GetFeatureInfo(session, f.FeatureName).FeatureState).ToList();
            }
            finally
            {
                DismApi.Shutdown();
            }
        }

        /// <summary>The DISM feature manager, with DISM failing to enable the ASP.NET 4.5 support.</summary>
        private sealed class FailingFeatureManager : IFeatureManager
        {
            private readonly DismFeatureManager _inner;

            public FailingFeatureManager(DismFeatureManager inner)
            {
                _inner = inner;
            }

            public IReadOnlyList<FeatureInfo> GetFeatureInfo(IEnumerable<string> featuresName) => _inner.GetFeatureInfo(featuresName);

            /// <summary>
            /// Throws DismException for one feature and delegates every other call, so progress
            /// callbacks still reach the tracker.
            /// </summary>
            public FeatureInfo EnableFeature(FeatureInfo feature, Action<FeatureInfo, int> onProgress)
                => feature.Name == "NetFx4Extended-ASPNET45" ? throw new DismException("Enabling failed.") : _inner.EnableFeature(feature, onProgress);
        }

        private sealed class FixedWindowsVersion : IWindowsVersion
        {
            private readonly bool _server;

            public FixedWindowsVersion(bool server)
            {
                _server = server;
            }

            public bool IsWindowsServer() => _server;
        }

        private sealed class RecordingAspNetRegiis : IAspNetRegiis
        {
            public int Runs;

            public void Run() => Runs++;
        }

        /// <summary>
        /// Records calls as text events so that tests can compare their order; Batch holds the
        /// names handed to Install, which are the features about to be enabled.
        /// </summary>
        private sealed class RecordingTracker : IFeatureInstallProgressTracker
        {
            public readonly List<string> Events = new List<string>();
            public readonly List<FeatureInfo> DoneFeatures = new List<FeatureInfo>();
            public string[] Batch;
            public bool IsInstalled;

            public void Install(IReadOnlyCollection<FeatureInfo> features) => Batch = features.Select(f => f.Name).ToArray();

            public void Start(FeatureInfo feature) => Events.Add("start " + feature.Name);

            public void Update(FeatureInfo feature, int percentComplete) => Events.Add($"update {feature.Name} {percentComplete}");

            public void Fail(FeatureInfo feature, Exception exception) => Events.Add("fail " + feature.Name);

            public void Done(FeatureInfo feature)
            {
                Events.Add("done " + feature.Name);
                DoneFeatures.Add(feature);
            }

            public void Installed() => IsInstalled = true;
        }
    }
}
