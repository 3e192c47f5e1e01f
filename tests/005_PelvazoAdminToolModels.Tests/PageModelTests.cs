/*
 * Tests the admin tool's PageModel against the IIS configuration, read through ServerManager. A
 * page resolved from a container with IisManagerModule deploys a site and a pool from a temp
 * folder, reports their state, and stops, redeploys, renames and deletes them. All machine-bound
 * services are one Recorder, so tests assert on what it logged or counted. Results are checked
 * through a fresh ServerManager, because the server is shared by the whole process and parallel
 * runs are off. Each test uses its own site name and port so that tests don't collide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using Autofac;
using Microsoft.Web.Administration;
using Pelvazo.AdminTool.Logging;
using Pelvazo.IisManager;
using Pelvazo.IisManager.Models;
using Pelvazo.Time;
using Xunit;

// The IIS stand-in is one web server for the whole test process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pelvazo.AdminTool.Models.Tests
{
    public class PageModelTests : IDisposable
    {
        /// <summary>
        /// A unique temp folder for each test instance serves as the website path; a deployment is
        /// matched by this path as well as by name, as the last test shows.
        /// </summary>
        private readonly string _folder = NewFolder();
        private readonly ApplicationConfiguration _configuration = new ApplicationConfiguration();
        private readonly Recorder _recorder = new Recorder();
        /// <summary>
        /// Kept so that Dispose can release what the page's container owns; each test builds at
        /// most one page.
        /// </summary>
        private IContainer _container;

        public PageModelTests()
        {
            _configuration.WebsitePhysicalPath = _folder;
        }

        /// <summary>The page model as the admin tool builds it; the machine-bound pieces and the tool's own services are recorded.</summary>
        private PageModel NewPage(string websiteName, int port)
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<IisManagerModule>();
            // One Recorder instance is registered under five interfaces, so all these calls land
            // in the same lists and counters.
            builder.RegisterInstance(_recorder).As<IDirectorySecurity>().As<ILogger>().As<IBrowserSecurity>().As<IGarmeFenProgramDataFolder>().As<IIisVersion>();
            builder.RegisterType<DefaultWebsiteDetector>().As<IDefaultWebsiteDetector>();
            builder.RegisterType<WebsiteSettingsFactory>();
            builder.RegisterType<Clock>().As<IClock>();
            builder.RegisterInstance(_configuration);
            builder.RegisterType<PageModel>();
            _container = builder.Build();
            // The properties are set after resolving; the tests below rely on StartWebsite reading
            // the current name and port.
            var page = _container.Resolve<PageModel>();
            page.WebsiteName = websiteName;
            page.Port = port;
            page.RunAsType = ProcessModelIdentityType.ApplicationPoolIdentity;
            return page;
        }

        [Fact]
        public void A_deployed_portal_runs_stops_with_its_pool_starts_again_and_is_removed()
        {
            var page = NewPage("Portal Deploy", 8205);
            // Before any deploy, the page finds no site for this name and folder.
            Assert.Equal(WebsiteState.NotDeployed, page.WebsiteStatus());

            page.StartWebsite(_folder);

            Assert.Equal(WebsiteState.Running, page.WebsiteStatus());
            // The URL is built from the lower-cased machine name and the port, with no trailing
            // slash.
            Assert.Equal($"http://{Environment.MachineName.ToLowerInvariant()}:8205", page.WebsiteUrl);
            // Deploying adds the browser security exemptions once.
            Assert.Equal(1, _recorder.BrowserExemptions);
            var pool = new ServerManager().ApplicationPools.Single(p => p.Name == "Portal Deploy");
            // The pool takes the site's name and is set to start mode AlwaysRunning.
            Assert.Equal(AppPoolStartMode.AlwaysRunning, pool.Attributes["startMode"].Value);

            // Stopping the pool alone is enough for WebsiteStatus to report Stopped.
            page.StopApplicationPool();
            Assert.Equal(WebsiteState.Stopped, page.WebsiteStatus());

            // StartWebsite on a stopped deployment brings it back to Running.
            page.StartWebsite(_folder);
            Assert.Equal(WebsiteState.Running, page.WebsiteStatus());

            page.DeleteWebsite();

            Assert.Equal(WebsiteState.NotDeployed, page.WebsiteStatus());
            // Delete is given the application identifier's location path, which here equals the
            // site name.
            Assert.Equal(new[] { "Portal Deploy" }, _recorder.DataFoldersDeleted);
            // A new ServerManager reads the committed configuration, so the check sees what the
            // page committed rather than objects held in memory.
            var server = new ServerManager();
            Assert.DoesNotContain(server.Sites, s => s.Name == "Portal Deploy");
            Assert.DoesNotContain(server.ApplicationPools, p => p.Name == "Portal Deploy");
        }

        [Fact]
        public void Changing_the_name_and_port_of_a_deployed_portal_changes_that_site_instead_of_adding_one()
        {
            var page = NewPage("Portal Before", 8211);
            page.StartWebsite(_folder);

            // Same page, same folder: the second StartWebsite finds the existing deployment and
            // renames and rebinds it instead of adding a site.
            page.WebsiteName = "Portal After";
            page.Port = 8212;
            page.StartWebsite(_folder);

            var server = new ServerManager();
            Assert.DoesNotContain(server.Sites, s => s.Name == "Portal Before");
            var site = server.Sites.Single(s => s.Name == "Portal After");
            // Only the new port stays bound, on all addresses with no host name, and the
            // application moves to a pool named after the new site.
            Assert.Equal(new[] { "*:8212:" }, site.Bindings.Select(b => b.BindingInformation));
            Assert.Equal("Portal After", site.Applications[0].ApplicationPoolName);
            Assert.Equal(WebsiteState.Running, page.WebsiteStatus());
        }

        [Fact]
        public void Deploying_on_port_80_stops_the_default_website()
        {
            // Seeds a default site on port 80 with its own pool before the page is built.
            var server = new ServerManager();
            server.ApplicationPools.Add("DefaultAppPool");
            server.Sites.Add("Default Web Site", NewFolder(), 80).Applications[0].ApplicationPoolName = "DefaultAppPool";
            server.CommitChanges();
            var page = NewPage("Portal Eighty", 80);

            page.StartWebsite(_folder);

            Assert.Equal(WebsiteState.Running, page.WebsiteStatus());
            // The page stops the other site that holds port 80 rather than failing, and logs why.
            Assert.Equal(ObjectState.Stopped, new ServerManager().Sites.Single(s => s.Name == "Default Web Site").State);
            Assert.Contains("The default website 'Default Web Site' uses port 80; stopping it.", _recorder.Logged);
        }

        [Fact]
        public void A_site_of_that_name_deployed_from_another_folder_is_not_this_deployment()
        {
            // A site and a pool with the same name but another physical folder.
            var server = new ServerManager();
            server.ApplicationPools.Add("Portal Elsewhere");
            server.Sites.Add("Portal Elsewhere", NewFolder(), 8221).Applications[0].ApplicationPoolName = "Portal Elsewhere";
            server.CommitChanges();

            // Matching uses the folder as well as the name, so this site counts as NotDeployed.
            Assert.Equal(WebsiteState.NotDeployed, NewPage("Portal Elsewhere", 8221).WebsiteStatus());
        }

        /// <summary>
        /// The container is null when a test never built a page.
        /// </summary>
        public void Dispose() => _container?.Dispose();

        private static string NewFolder()
        {
            var path = Path.Combine(Path.GetTempPath(), "admin-tool-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The SetPermissions overloads do nothing, so no permissions are changed on the temp
        /// folders; InstalledVersion always reports 10.0.
        /// </summary>
        private sealed class Recorder : IDirectorySecurity, ILogger, IBrowserSecurity, IGarmeFenProgramDataFolder, IIisVersion
        {
            public readonly List<string> Logged = new List<string>();
            public readonly List<string> DataFoldersDeleted = new List<string>();
            public int BrowserExemptions;

            public Version InstalledVersion => new Version(10, 0);

            public void SetPermissions(string path, string account, FileSystemRights rights, AccessControlType controlType)
            {
            }

            public void SetPermissions(string path, WellKnownSidType builtinAccount, FileSystemRights rights, AccessControlType controlType)
            {
            }

            public void Log(string message) => Logged.Add(message);

            public void AddInternetExplorerAndEdgeSecurityExemptions() => BrowserExemptions++;

            public void Delete(SiteModel site, ApplicationIdentifier applicationIdentifier) => DataFoldersDeleted.Add(applicationIdentifier.LocationPath);
        }
    }
}
