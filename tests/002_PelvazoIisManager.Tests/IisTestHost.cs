/*
 * Builds a test dependency container from the real IisManagerModule, swapping the
 * directory-permission and IIS-version services for test doubles. Its helpers resolve a fresh
 * IWebsiteManager for each operation, build a typical set of website settings and create empty
 * temporary folders for sites to point at. Tests run one after another because every test works
 * against the same server for the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Autofac;
using Microsoft.Web.Administration;
using Pelvazo.IisManager;
using Pelvazo.IisManager.Models;
using Xunit;

// The IIS stand-in is one web server for the whole test process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pelvazo.IisManager.Tests
{
    /// <summary>The module's registrations, with the machine-bound pieces (ACLs, registry) replaced.</summary>
    internal static class IisTestHost
    {
        /// <summary>
        /// Each call builds a new container, so a caller that passes its own recorder can read the
        /// grants made through that container after it is disposed.
        /// </summary>
        public static IContainer Container(RecordingDirectorySecurity directorySecurity = null)
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<IisManagerModule>();
            // These are registered after the module, and with Autofac the last registration of a
            // service wins, so these instances replace whatever the module registers for
            // IDirectorySecurity and IIisVersion.
            builder.RegisterInstance(directorySecurity ?? new RecordingDirectorySecurity()).As<IDirectorySecurity>();
            builder.RegisterInstance(new InstalledIis()).As<IIisVersion>();
            return builder.Build();
        }

        /// <summary>Runs one operation on a manager over the server's current configuration.</summary>
        public static void With(Action<IWebsiteManager> action)
        {
            // A new container per operation makes each manager read the configuration as committed
            // at that moment, including changes made by a test's own ServerManager.
            using (var container = Container())
                action(container.Resolve<IWebsiteManager>());
        }

        public static T With<T>(Func<IWebsiteManager, T> action)
        {
            using (var container = Container())
                return action(container.Resolve<IWebsiteManager>());
        }

        /// <summary>
        /// With no physicalPath, every call creates a new temp folder, so the path exists when
        /// creation checks it; a modify must pass the old path to keep the folder.
        /// </summary>
        public static WebsiteSettings Settings(string name, int port, string poolName, string physicalPath = null) => new WebsiteSettings
        {
            Name = name,
            ApplicationPath = IisSchema.RootApplicationPath,
            Port = port,
            PhysicalPath = physicalPath ?? NewFolder(),
            PreloadEnabled = true,
            AuthenticationTypes = new[] { AuthenticationType.Anonymous, AuthenticationType.Windows },
            ApplicationPool = new ApplicationPoolSettings
            {
                Name = poolName,
                IdentityType = ProcessModelIdentityType.ApplicationPoolIdentity,
                StartMode = AppPoolStartMode.AlwaysRunning,
                LoadUserProfile = true,
                RecycleInterval = TimeSpan.Zero,
                IdleTimeout = TimeSpan.FromMinutes(5)
            }
        };

        public static string NewFolder()
        {
            // The "N" format gives 32 hex digits with no dashes, so each folder name is unique
            // across tests and runs.
            var path = Path.Combine(Path.GetTempPath(), "iis-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }

    internal sealed class InstalledIis : IIisVersion
    {
        /// <summary>
        /// A fixed 10.0 lets the module pick its behaviour for the installed IIS version without
        /// reading the machine.
        /// </summary>
        public Version InstalledVersion => new Version(10, 0);
    }

    internal sealed class RecordingDirectorySecurity : IDirectorySecurity
    {
        /// <summary>
        /// Each SetPermissions call adds one string "account rights type path"; a pool identity
        /// grant, for example, reads "IIS APPPOOL\PortalCreatePool Read Allow &lt;path&gt;".
        /// </summary>
        public readonly List<string> Grants = new List<string>();

        public void SetPermissions(string path, string account, FileSystemRights rights, AccessControlType controlType)
            => Grants.Add($"{account} {rights} {controlType} {path}");

        public void SetPermissions(string path, WellKnownSidType builtinAccount, FileSystemRights rights, AccessControlType controlType)
            => Grants.Add($"{builtinAccount} {rights} {controlType} {path}");
    }
}
