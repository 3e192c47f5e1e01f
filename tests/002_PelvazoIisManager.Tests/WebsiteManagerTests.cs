/*
 * Exercises the website manager end to end against the one IIS server that the whole test process
 * shares. Each test acts through IisTestHost.With, which gives a fresh manager per call, and then
 * checks the outcome twice: through the manager's own model and directly through a new
 * ServerManager reading the committed configuration. Sites and pools stay on the server between
 * tests, so every test uses its own names and its own 81x0 port range to keep clear of the others.
 */
using System;
using System.Linq;
using Autofac;
using Microsoft.Web.Administration;
using Pelvazo.IisManager.Models;
using Xunit;
using static Pelvazo.IisManager.Tests.IisTestHost;

namespace Pelvazo.IisManager.Tests
{
    public class WebsiteManagerTests
    {
        /// <summary>
        /// Passing its own recorder, rather than using With, lets this test read the permission
        /// grants made during creation.
        /// </summary>
        [Fact]
        public void Creating_a_website_adds_the_site_with_its_own_pool_and_the_server_runs_both()
        {
            var security = new RecordingDirectorySecurity();
            var settings = Settings("Portal Create", 8101, "PortalCreatePool");
            using (var container = Container(security))
                container.Resolve<IWebsiteManager>().CreateWebsite(settings);

            // The lower-case name shows that website lookup by name ignores case.
            var site = With(m => m.GetWebsite("portal create"));
            Assert.Equal(new[] { 8101 }, site.Ports);
            var root = site.ApplicationWithPath("/");
            Assert.Equal(settings.PhysicalPath, root.PhysicalPath);
            Assert.Equal("PortalCreatePool", root.ApplicationPool.Name);
            Assert.True(site.IsRunning(root.ApplicationPool));
            // Exactly one grant is made: Read for the pool's IIS APPPOOL account on the site's
            // folder.
            Assert.Equal(new[] { $@"IIS APPPOOL\PortalCreatePool Read Allow {settings.PhysicalPath}" }, security.Grants);

            // A new ServerManager reads what was actually committed, independent of the manager's
            // model of the site.
            var server = new ServerManager();
            var pool = server.ApplicationPools.Single(p => p.Name == "PortalCreatePool");
            // Settings() names no runtime version, so the manager supplies v4.0 itself.
            Assert.Equal("v4.0", pool.ManagedRuntimeVersion);
            Assert.Equal(AppPoolStartMode.AlwaysRunning, pool.Attributes["startMode"].Value);
            Assert.Equal(TimeSpan.FromMinutes(5), pool.ProcessModel.IdleTimeout);
            Assert.Equal(true, server.Sites.Single(s => s.Name == "Portal Create").Applications[0].Attributes["preloadEnabled"].Value);
            var config = server.GetApplicationHostConfiguration();
            // Authentication is checked at the site's location path: Windows authentication reads
            // disabled with override Allow, anonymous reads enabled with override Deny.
            var windows = config.GetSection("system.webServer/security/authentication/windowsAuthentication", "Portal Create");
            Assert.Equal(false, windows["enabled"]);
            Assert.Equal(OverrideMode.Allow, windows.OverrideMode);
            var anonymous = config.GetSection("system.webServer/security/authentication/anonymousAuthentication", "Portal Create");
            Assert.Equal(true, anonymous["enabled"]);
            Assert.Equal(OverrideMode.Deny, anonymous.OverrideMode);
            // The webSocket ping interval is written per site even though Settings() carries no
            // such value.
            Assert.Equal(TimeSpan.FromSeconds(20), config.GetSection("system.webServer/webSocket", "Portal Create")["pingInterval"]);
        }

        [Fact]
        public void Modifying_a_website_renames_it_moves_its_binding_and_renames_its_pool()
        {
            var settings = Settings("Portal Old", 8111, "PortalOldPool");
            With(m => m.CreateWebsite(settings));

            // The site is addressed by its old name and port, and the old folder is reused so the
            // path still exists.
            With(m => m.ModifyWebsite("Portal Old", 8111, Settings("Portal New", 8112, "PortalNewPool", settings.PhysicalPath)));

            Assert.Null(With(m => m.GetWebsite("Portal Old")));
            var site = With(m => m.GetWebsite("Portal New"));
            Assert.Equal(new[] { 8112 }, site.Ports);
            Assert.Equal("PortalNewPool", site.ApplicationWithPath("/").ApplicationPool.Name);
            var server = new ServerManager();
            // One binding means the 8111 binding was replaced rather than joined by 8112.
            Assert.Single(server.Sites.Single(s => s.Name == "Portal New").Bindings);
            Assert.DoesNotContain(server.ApplicationPools, p => p.Name == "PortalOldPool");
            var windows = server.GetApplicationHostConfiguration().GetSection("system.webServer/security/authentication/windowsAuthentication", "Portal New");
            // The authentication settings follow the site to its new name's location path.
            Assert.Equal(false, windows["enabled"]);
        }

        [Fact]
        public void Deleting_a_website_removes_its_pool_and_settings_unless_another_site_uses_the_pool()
        {
            With(m => m.CreateWebsite(Settings("Portal Delete", 8121, "PortalDeletePool")));
            var server = new ServerManager();
            // A second site is added directly on the server and put on the same pool, outside the
            // manager.
            server.Sites.Add("Portal Sharing", NewFolder(), 8122).Applications[0].ApplicationPoolName = "PortalDeletePool";
            server.CommitChanges();

            With(m => m.DeleteWebsite("Portal Delete"));

            server = new ServerManager();
            Assert.DoesNotContain(server.Sites, s => s.Name == "Portal Delete");
            // The pool survives because Portal Sharing still uses it.
            Assert.Contains(server.ApplicationPools, p => p.Name == "PortalDeletePool");
            // The deleted site's location settings are gone, so the per-site value reads null.
            Assert.Null(server.GetApplicationHostConfiguration().GetSection("system.webServer/webSocket", "Portal Delete")["pingInterval"]);

            // Deleting the last site on the pool, even one not created by the manager, removes the
            // pool.
            With(m => m.DeleteWebsite("Portal Sharing"));

            Assert.DoesNotContain(new ServerManager().ApplicationPools, p => p.Name == "PortalDeletePool");
        }

        [Fact]
        public void Starting_a_website_starts_its_stopped_pool_and_site()
        {
            With(m => m.CreateWebsite(Settings("Portal Start", 8131, "PortalStartPool")));
            // The pool is stopped first and the site second, so StartWebsite has to start both.
            With(m => m.StopApplicationPool("PortalStartPool"));
            var stopped = With(m => m.GetWebsite("Portal Start"));
            Assert.True(stopped.IsStopped(stopped.ApplicationWithPath("/").ApplicationPool));
            With(m => m.StopWebsite("Portal Start"));

            With(m => m.StartWebsite("Portal Start"));

            var started = With(m => m.GetWebsite("Portal Start"));
            Assert.Equal(ObjectState.Started, started.State);
            Assert.Equal(ObjectState.Started, started.ApplicationWithPath("/").ApplicationPool.State);

            var missing = Assert.Throws<WebsiteNotFoundException>(() => With(m => m.StartWebsite("No Such Site")));
            Assert.Equal("Unable to find website 'No Such Site'.", missing.Message);
            // An unknown application path and an unknown pool raise their own not-found
            // exceptions.
            Assert.Throws<ApplicationNotFoundException>(() => With(m => m.StartApplication(new ApplicationIdentifier("Portal Start", "/missing"))));
            Assert.Throws<ApplicationPoolNotFoundException>(() => With(m => m.StopApplicationPool("NoSuchPool")));
        }

        [Fact]
        public void A_website_is_created_only_with_a_free_name_pool_and_port_and_an_existing_folder()
        {
            With(m => m.CreateWebsite(Settings("Portal Taken", 8141, "PortalTakenPool")));
            // Each rejected call below breaks one rule while its other values stay valid.
            void Create(WebsiteSettings settings) => With(m => m.CreateWebsite(settings));

            Assert.Throws<WebsiteNameCannotBeEmptyException>(() => Create(Settings("", 8142, "PortalPortPool")));
            Assert.Throws<WebsiteNameContainsInvalidCharactersException>(() => Create(Settings("Portal/Port", 8142, "PortalPortPool")));
            // The duplicate check on site names ignores case.
            Assert.Throws<WebsiteAlreadyExistsException>(() => Create(Settings("PORTAL TAKEN", 8142, "PortalPortPool")));
            // Port 8141 is held by the running Portal Taken.
            Assert.Throws<PortAlreadyInUseException>(() => Create(Settings("Portal Port", 8141, "PortalPortPool")));
            // ThrowsAny accepts any subclass of ValidationException; 70000 lies above 65535.
            var outOfRange = Assert.ThrowsAny<ValidationException>(() => Create(Settings("Portal Port", 70000, "PortalPortPool")));
            Assert.Equal("The port number must be between '1' and '65535'.", outOfRange.Message);
            Assert.Throws<PhysicalPathDoesNotExistException>(() => Create(Settings("Portal Port", 8142, "PortalPortPool", "/no/such/folder")));
            Assert.Throws<ApplicationPoolNameContainsInvalidCharactersException>(() => Create(Settings("Portal Port", 8142, "Portal:Pool")));
            // The duplicate check on pool names also ignores case.
            Assert.Throws<ApplicationPoolAlreadyExistsException>(() => Create(Settings("Portal Port", 8142, "portaltakenpool")));
            var withoutDomain = Settings("Portal Port", 8142, "PortalPortPool");
            // A specific-user identity whose name has no domain part is rejected.
            withoutDomain.ApplicationPool.IdentityType = ProcessModelIdentityType.SpecificUser;
            withoutDomain.ApplicationPool.UserName = "svc-portal";
            Assert.Equal("User name is invalid.", Assert.ThrowsAny<ValidationException>(() => Create(withoutDomain)).Message);
            // None of the rejected attempts left a site behind.
            Assert.Null(With(m => m.GetWebsite("Portal Port")));

            // A port held only by a stopped site is free.
            With(m => m.StopWebsite("Portal Taken"));
            // After Portal Taken is stopped, the same port 8141 is accepted.
            Create(Settings("Portal Port", 8141, "PortalPortPool"));
            Assert.Equal(new[] { 8141 }, With(m => m.GetWebsite("Portal Port")).Ports);
        }

        [Fact]
        public void Modifying_a_website_checks_only_the_values_that_change()
        {
            var settings = Settings("Portal Two Ports", 8151, "PortalTwoPortsPool");
            With(m => m.CreateWebsite(settings));
            var server = new ServerManager();
            var site = server.Sites.Single(s => s.Name == "Portal Two Ports");
            // An https binding on 8152 is added directly, so the site holds two ports.
            var https = site.Bindings.CreateElement();
            https.Protocol = "https";
            https.BindingInformation = "*:8152:";
            site.Bindings.Add(https);
            server.CommitChanges();

            // Resubmitting the current name, port and pool passes, although all three are already
            // in use by this very site.
            With(m => m.ModifyWebsite("Portal Two Ports", 8151, Settings("Portal Two Ports", 8151, "PortalTwoPortsPool", settings.PhysicalPath)));

            // Moving the http binding to 8152 fails because the site's https binding already uses
            // that port.
            Assert.Throws<WebsiteAlreadyUsesPortException>(() => With(m => m.ModifyWebsite("Portal Two Ports", 8151, Settings("Portal Two Ports", 8152, "PortalTwoPortsPool"))));
            Assert.Throws<WebsiteNotFoundException>(() => With(m => m.ModifyWebsite("No Such Site", 8151, settings)));
            // Ports lists the http and https bindings; they are sorted because their order is not
            // asserted.
            Assert.Equal(new[] { 8151, 8152 }, With(m => m.GetWebsite("Portal Two Ports")).Ports.OrderBy(p => p));
        }

        [Fact]
        public void Sites_the_manager_cannot_model_are_left_out_and_only_http_bindings_give_ports()
        {
            var server = new ServerManager();
            // The site is added directly with no application pool set, which the manager cannot
            // model.
            server.Sites.Add("Portal Without Pool", NewFolder(), 8161);
            server.CommitChanges();
            With(m => m.CreateWebsite(Settings("Portal Tcp", 8162, "PortalTcpPool")));
            server = new ServerManager();
            var site = server.Sites.Single(s => s.Name == "Portal Tcp");
            var tcp = site.Bindings.CreateElement();
            tcp.Protocol = "net.tcp";
            // A net.tcp binding is not in the "ip:port:host" form and gives no port.
            tcp.BindingInformation = "808:*";
            site.Bindings.Add(tcp);
            server.CommitChanges();

            // ToList runs inside With so that enumeration finishes before the container is
            // disposed.
            var sites = With(m => m.GetWebsites().ToList());

            Assert.DoesNotContain(sites, s => s.Name == "Portal Without Pool");
            Assert.Equal(new[] { 8162 }, sites.Single(s => s.Name == "Portal Tcp").Ports);
        }
    }
}
