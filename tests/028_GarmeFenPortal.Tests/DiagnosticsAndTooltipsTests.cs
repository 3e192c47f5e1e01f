/*
 * Builds the portal's real container and checks three things it produces: the diagnostics page's
 * environment rows, the troubleshooting heading raised when the database is too old, and the
 * namespaces of the client tooltip object. PortalContainer is the shared setup, and each test adds
 * its own registrations through the optional callback or a child lifetime scope. The tests change
 * process-wide state, the application path and ResourceTypeInfoManager.Instance, so they belong to
 * the PortalStatics collection, which xUnit runs serially, and they put back what they replace.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using Pelvazo.DependencyInjection;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Models.Diagnostics;
using GarmeFen.Portal.Pages.Diagnostics;
using Moq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Tooltips;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class DiagnosticsAndTooltipsTests
    {
        /// <summary>
        /// In-memory ISystemSettingsStore: values sit in a thread-safe dictionary keyed by the
        /// setting's key, so a test writes through ChangeSettings and the container's components
        /// read the same value back through GetSetting.
        /// </summary>
        private sealed class MemorySettings : ISystemSettingsStore
        {
            private readonly ConcurrentDictionary<string, string> _values = new();
            /// <summary>
            /// A key that was never written gives null.
            /// </summary>
            public string GetSetting(ISetting setting) => _values.TryGetValue(setting.Key, out var v) ? v : null;
            public void RemoveSetting(string key) => _values.TryRemove(key, out _);
            public void ChangeSettings(Action<ISettingWriter> doChanges) => doChanges(new Writer(_values));
            /// <summary>
            /// Each write goes straight into the shared dictionary and replaces any earlier value
            /// for that key.
            /// </summary>
            private sealed class Writer(ConcurrentDictionary<string, string> values) : ISettingWriter
            {
                public void Write(string key, string value, bool isSecure) => values[key] = value;
            }
        }

        /// <summary>
        /// Builds the container through the portal's own factory with a mocked cloud setting; the
        /// settings store is registered only when one is given, and the callback runs last so a
        /// test's registrations come after the portal's.
        /// </summary>
        private static IContainer PortalContainer(ISystemSettingsStore settings, Action<ContainerBuilder> register = null)
        {
            // The application path is read from this AppDomain data; it is set to the folder three
            // levels above the test binaries.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            // Every component that asks for IRequestContext gets this single instance.
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            if (settings != null)
                builder.RegisterInstance(settings).As<ISystemSettingsStore>();
            register?.Invoke(builder);
            return builder.Build();
        }

        // The diagnostics page's model, as the container builds it: the machine, product and licence rows.
        [Fact]
        public void TheDiagnosticsModelShowsTheMachineTheProductKeyAndTheLicensedCounts()
        {
            var settings = new MemorySettings();
            var clientGuid = Guid.NewGuid();
            // The product-key row is expected to show exactly this client guid.
            settings.ChangeSettings(w => w.Write("ClientGuid", clientGuid.ToString(), false));
            using var container = PortalContainer(settings);
            // A Mock.Of licence returns defaults elsewhere; the exclusion list is set to an empty
            // array so it is not null.
            var licence = Mock.Of<ILicenseWrapper>(l => l.EmailsExcludedFromUserCount == new string[0]);
            // The licence store is registered only in this child scope, so only resolutions made
            // through the scope see it.
            using var scope = container.BeginLifetimeScope(b => b.RegisterInstance(Mock.Of<ILicenseStore>(s => s.GetLicense() == licence)));

            var model = scope.Resolve<IDiagnosticsDataModelBuilder>().Build(Mock.Of<IAccessPoint>());
            // The rows become a dictionary keyed by label; ToDictionary throws if two rows share a
            // label.
            var rows = model.EnvironmentData.ToDictionary(r => r.Key, r => r.Value);

            Assert.Equal(clientGuid.ToString(), rows[DiagnosticText.ADDiagnostics_PelvazoProductKey]);
            // The CPU count is formatted with the current culture, as the row is.
            Assert.Equal(Environment.ProcessorCount.ToString(CultureInfo.CurrentCulture), rows[DiagnosticText.ADDiagnostics_CPUCount]);
            Assert.False(string.IsNullOrEmpty(rows[DiagnosticText.ADDiagnostics_PelvazoVersion]));
            // The SQL Server name row must exist with a null value; a missing row would throw
            // KeyNotFoundException instead.
            Assert.Null(rows[DiagnosticText.ADDiagnostics_SqlServerName]);
        }

        // A database too old to upgrade stops the portal's checks; its troubleshooting page is headed in words.
        [Fact]
        public void TheDatabaseTooOldPageHasItsHeading()
        {
            // No settings store is given; the initializer mock reports DatabaseIsTooOld as true,
            // which makes AppInitialized.Execute throw.
            using var container = PortalContainer(null, b => b.RegisterInstance(Mock.Of<IApplicationInitializer>(a => a.DatabaseIsTooOld)).As<IApplicationInitializer>());

            // The thrown exception is kept because it is the input for the troubleshooting page.
            var failure = Assert.Throws<DatabaseIsTooOldException>(() => container.Resolve<AppInitialized>().Execute());

            // As Application_Start sets it: the page's images are made into image blobs.
            var typeInfos = GarmeFen.Core.Resources.ResourceTypeInfoManager.Instance;
            // The global is saved and then replaced with the container's manager; the finally
            // block restores the saved one so later tests see what they expect.
            GarmeFen.Core.Resources.ResourceTypeInfoManager.Instance = container.Resolve<GarmeFen.Core.Resources.IResourceTypeInfoManager>();
            try
            {
                Assert.Equal("Database Upgrade Required", container.Resolve<ITroubleshootViewModelBuilder>().Build(failure).Heading);
            }
            finally
            {
                GarmeFen.Core.Resources.ResourceTypeInfoManager.Instance = typeInfos;
            }
        }

        // The browser's tooltip object: every portal tooltip namespace comes with its texts.
        [Fact]
        public void ThePortalsTooltipNamespacesReachTheClientTooltipObject()
        {
            using var container = PortalContainer(null);
            // The content culture is the invariant culture, so the tooltip texts do not depend on
            // the machine's culture.
            var culture = Mock.Of<ICultureProvider>(c => c.ContentCulture == CultureInfo.InvariantCulture);
            var builder = new TooltipsClientObjectBuilder(container.Resolve<ITooltipsGenerator>(),
                container.Resolve<System.Collections.Generic.IEnumerable<ITooltipProvider>>(), culture);

            // Build's result is cast to a sequence of NamespacedTooltips to read each namespace;
            // the cast throws if the object is of any other type.
            var namespaces = ((System.Collections.Generic.IEnumerable<NamespacedTooltips>)builder.Build()).Select(t => t.TooltipNamespace).ToList();

            Assert.Contains("GarmeFen.Tooltips.ResourceExplorer", namespaces);
            Assert.Contains("GarmeFen.Tooltips.Copilot", namespaces);
            Assert.Contains("GarmeFen.Tooltips.Initialization", namespaces);
        }
    }
}
