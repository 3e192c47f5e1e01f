/*
 * Reads, creates, modifies, starts, stops and deletes IIS sites, applications and pools through
 * one injected ServerManager, which Dispose releases. Reads go through SiteModelFactory. Create
 * and modify first run IWebsiteValidator checks, then share a private ModifyWebsite that renames,
 * rewrites bindings, authentication and WebSocket settings, updates the application and its pool,
 * and grants the pool identity read access to the physical path before committing. Deletes remove
 * a pool only when the deleted application is its sole user and also clear the matching location
 * entries in applicationHost configuration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Web.Administration;
using Pelvazo.Collections;
using Pelvazo.IisManager.Models;
using Pelvazo.Security;
using Pelvazo.Text;
using ApplicationPool = Microsoft.Web.Administration.ApplicationPool;
using Configuration = Microsoft.Web.Administration.Configuration;
using Site = Microsoft.Web.Administration.Site;

namespace Pelvazo.IisManager
{
    public class WebsiteManager : IWebsiteManager, IDisposable
    {
        private readonly IDirectorySecurity _directorySecurity;
        private readonly IIisVersion _iisVersion;
        private readonly SiteModelFactory _siteModelFactory;
        private readonly ServerManager _serverManager;
        private readonly IWebsiteValidator _websiteValidator;
        /// <summary>
        /// The ServerManager is owned from here on: Dispose disposes it, and every method works on
        /// its single in-memory configuration until CommitChanges.
        /// </summary>
        public WebsiteManager(ServerManager serverManager, SiteModelFactory siteModelFactory,
            IDirectorySecurity directorySecurity, IIisVersion iisVersion, IWebsiteValidator websiteValidator)
        {
            _serverManager = serverManager;
            _siteModelFactory = siteModelFactory;
            _directorySecurity = directorySecurity;
            _iisVersion = iisVersion;
            _websiteValidator = websiteValidator;
        }

        public IEnumerable<SiteModel> GetWebsites()
        {
            return _serverManager.Sites
                                .Select(s => _siteModelFactory.Create(s, _serverManager))
                                .NotDefaultOrEmpty();
        }

        public SiteModel GetWebsite(string websiteName)
        {
            // A missing site gives null here, whereas the stop and start methods throw
            // WebsiteNotFoundException for the same case.
            var site = _serverManager.Site(websiteName);
            if (site == null) return null;
            return _siteModelFactory.Create(site, _serverManager);
        }

        public void StopWebsite(string websiteName)
        {
            var site = _serverManager.Site(websiteName);
            if (site == null) throw new WebsiteNotFoundException(websiteName);

            // Stop is only issued when the site is not already stopped, so repeated calls do
            // nothing extra.
            if (!site.GetStateSafe().IsStopped()) site.Stop();
        }

        public void StopApplicationPool(string applicationPoolName)
        {
            var applicationPool = _serverManager.ApplicationPool(applicationPoolName);
            if (applicationPool == null) throw new ApplicationPoolNotFoundException(applicationPoolName);

            if (!applicationPool.GetStateSafe().IsStopped()) applicationPool.Stop();
        }

        public void StartWebsite(string websiteName)
        {
            // A website is started by starting its root application.
            StartApplication(new ApplicationIdentifier(websiteName, IisSchema.RootApplicationPath));
        }

        public void StartApplication(ApplicationIdentifier applicationIdentifier)
        {
            var site = _serverManager.Site(applicationIdentifier.WebsiteName);
            // Throws when the site or the application at the given path is missing.
            if (site == null) throw new WebsiteNotFoundException(applicationIdentifier.WebsiteName);

            var application = site.Application(applicationIdentifier.ApplicationPath);
            if (application == null)
                throw new ApplicationNotFoundException(applicationIdentifier.ApplicationName, applicationIdentifier.WebsiteName);

            var applicationPool = _serverManager.ApplicationPool(application.ApplicationPoolName);

            // The pool starts before the site, so the site comes up with its pool already running.
            // Each is started only if it is not already running.
            if (!applicationPool.GetStateSafe().IsRunning())
                applicationPool.Start();

            if (!site.GetStateSafe().IsRunning())
                site.Start();
        }

        public void DeleteWebsite(string websiteName)
        {
            // A missing site is ignored rather than reported.
            var site = _serverManager.Site(websiteName);

            if (site != null)
            {
                var applicationIdentifier = new ApplicationIdentifier(websiteName, IisSchema.RootApplicationPath);
                // The root application's pool name is read and checked while the site still
                // exists, before site.Delete removes it.
                DeleteAppPoolIfNotUsedElsewhere(site.Applications[0].ApplicationPoolName, applicationIdentifier);
                site.Delete();
                CleanupLocationPath(applicationIdentifier);
                // One commit writes the pool removal, the site deletion and the location cleanup
                // together.
                _serverManager.CommitChanges();
            }
        }

        public void DeleteApplication(ApplicationIdentifier applicationIdentifier)
        {
            // The null-conditional makes a missing site or a missing application a silent no-op.
            var application = _serverManager.Site(applicationIdentifier.WebsiteName)?
                                           .Application(applicationIdentifier.ApplicationPath);
            if (application != null)
            {
                DeleteAppPoolIfNotUsedElsewhere(application.ApplicationPoolName, applicationIdentifier);
                application.Delete();
                CleanupLocationPath(applicationIdentifier);
                _serverManager.CommitChanges();
            }
        }

        private void DeleteAppPoolIfNotUsedElsewhere(string appPoolName, ApplicationIdentifier applicationIdentifier)
        {
            var websitesUsingAppPool = _serverManager.GetApplicationPoolUsages(appPoolName);
            // The pool is deleted only when the value obtained from the pool's usages equals this
            // application's identifier, compared through ApplicationIdentifier's case-insensitive
            // equality.
            var sitesUsingAppPool = websitesUsingAppPool.SingleOrDefaultIfMore();

            if (sitesUsingAppPool == applicationIdentifier)
                _serverManager.ApplicationPool(appPoolName).Delete();
        }

        private void CleanupLocationPath(ApplicationIdentifier applicationIdentifier)
        {
            // Drops configuration stored under the application's location path, so a later site or
            // application with the same name does not inherit it.
            _serverManager.GetApplicationHostConfiguration().RemoveLocationPath(applicationIdentifier.LocationPath);
        }
        
        public void CreateWebsite(WebsiteSettings websiteSettings)
        {
            // Validation runs before anything is added, so the first failing check leaves the
            // configuration unchanged.
            ValidateForCreate(websiteSettings);
            var website = _serverManager.Sites.Add(websiteSettings.Name, websiteSettings.PhysicalPath,
                websiteSettings.Port);
            // Points the new root application at the requested pool name. Because validation
            // ensured no pool by that name exists, ModifyApplication will create it.
            website.Applications[0].ApplicationPoolName = websiteSettings.ApplicationPool.Name;
            // Passing the new port as the existing one lets UpdateBindings find the binding that
            // Sites.Add created and keep it. The name already matches, so no rename commit
            // happens.
            ModifyWebsite(website, website.Applications[0], existingPortNumber: websiteSettings.Port, newSettings: websiteSettings);
        }

        public void ModifyWebsite(string existingWebsiteName, int existingPortNumber, WebsiteSettings newSettings)
        {
            var website = _serverManager.Site(existingWebsiteName);

            if (website == null) throw new WebsiteNotFoundException(existingWebsiteName);

            // The application is looked up by the path in the new settings, so this method cannot
            // move an application to another path.
            var application = website.Application(newSettings.ApplicationPath);

            if (application == null)
                throw new ApplicationNotFoundException(newSettings.ApplicationPath.Name, newSettings.Name);

            ValidateForModify(existingPortNumber, newSettings, website, application);
            ModifyWebsite(website, application, existingPortNumber, newSettings);
        }

        private void ValidateForModify(int existingPortNumber, WebsiteSettings newSettings, Site website, Application application)
        {
            // Names are validated only when they change, because ValidateSiteName and
            // ValidateApplicationPoolName throw when the name already exists, which would reject
            // the current name itself.
            if (website.Name != newSettings.Name)
                _websiteValidator.ValidateSiteName(newSettings.Name);

            if (newSettings.ApplicationPool.Name != application.ApplicationPoolName)
                _websiteValidator.ValidateApplicationPoolName(newSettings.ApplicationPool.Name);

            // When the port changes, a port already bound on this same site raises
            // WebsiteAlreadyUsesPortException. Otherwise the general port checks run. An unchanged
            // port skips both.
            if (newSettings.Port != existingPortNumber)
                if (newSettings.Port != existingPortNumber
                    && website.Bindings.Any(b => b.EndPoint?.Port == newSettings.Port))
                {
                    throw new WebsiteAlreadyUsesPortException(newSettings.Port);
                }
                else
                {
                    _websiteValidator.ValidatePort(newSettings.Port);
                }

            // Physical path and pool identity are checked on every modify, whether or not they
            // changed.
            _websiteValidator.ValidatePhysicalPath(newSettings.PhysicalPath);

            _websiteValidator.ValidateApplicationPoolIdentity(
                identityType: newSettings.ApplicationPool.IdentityType,
                username: newSettings.ApplicationPool.UserName,
                password: newSettings.ApplicationPool.Password);
        }

        private void ModifyWebsite(Site website, Application application, int existingPortNumber, WebsiteSettings newSettings)
        {
            // A rename is committed at once, and the site and application are re-read under the
            // new name. The location paths built below then use that name.
            if (website.Name != newSettings.Name)
            {
                website.Name = newSettings.Name;
                _serverManager.CommitChanges();
                website = _serverManager.Site(newSettings.Name);
                application = website.Application(newSettings.ApplicationPath);
            }
            var appHostConfig = _serverManager.GetApplicationHostConfiguration();

            UpdateBindings(
                website: website,
                existingPortNumber: existingPortNumber,
                newPortNumber: newSettings.Port);

            UpdateAuthenticationTypes(
                website: website,
                applicationPath: newSettings.ApplicationPath,
                newAuthenticationTypes: newSettings.AuthenticationTypes,
                appHostConfig: appHostConfig);

            // WebSocket settings and preloadEnabled are written only when IIS major version 8 or
            // later is installed.
            if (_iisVersion.InstalledVersion.Major >= 8)
                SetWebSocketsPingInterval(website, newSettings.ApplicationPath, appHostConfig);

            ModifyApplication(application, newSettings);
            // If granting access throws, the final commit below does not run, though a rename
            // committed above stays committed.
            GiveAppPoolUserAccessToPhysicalPath(newSettings.PhysicalPath, newSettings.ApplicationPool);
            
            _serverManager.CommitChanges();
        }

        private void ModifyApplication(Application application, WebsiteSettings newSettings)
        {
            // The pool is looked up by the application's current pool name. A missing pool is
            // created from the settings; an existing one is updated, which includes renaming it.
            // For example, an application on "OldPool" with settings naming "NewPool" gets its
            // existing pool renamed to "NewPool", and the application's pool name is then updated
            // to match.
            var applicationPool = _serverManager.ApplicationPool(application.ApplicationPoolName);

            if (applicationPool == null)
                applicationPool = CreateApplicationPool(newSettings.ApplicationPool);
            else
                ModifyApplicationPool(applicationPool, newSettings.ApplicationPool);

            if (application.ApplicationPoolName != applicationPool.Name)
                application.ApplicationPoolName = applicationPool.Name;

            // Index 0 is the application's first virtual directory, whose physical path is
            // replaced.
            application.VirtualDirectories[0].PhysicalPath = newSettings.PhysicalPath;

            if (_iisVersion.InstalledVersion.Major >= 8)
                application.Attributes["preloadEnabled"].Value = newSettings.PreloadEnabled;
        }


        /// <summary>
        /// Only the first binding on the existing port is changed; other bindings stay as they are.
        /// </summary>
        private static void UpdateBindings(Site website, int existingPortNumber, int newPortNumber)
        {
            // EndPoint can be null for bindings without an IP endpoint, so those never match.
            var existingSiteBinding = website.Bindings.FirstOrDefault(b => b.EndPoint?.Port == existingPortNumber);
            if (existingSiteBinding != null)
            {
                // The binding string is parsed and re-serialized so that only the port changes and
                // its other parts are kept.
                var bindingInformation = BindingInformation.Parse(existingSiteBinding.BindingInformation);
                if (bindingInformation.Port != newPortNumber)
                {
                    bindingInformation.Port = newPortNumber;
                    existingSiteBinding.BindingInformation = bindingInformation.ToString();
                }
            }
            else
            {
                // With no binding on the existing port, a new http binding is added carrying only
                // the new port.
                var newBinding = website.Bindings.CreateElement();
                newBinding.Protocol = "http";
                var bindingInformation = new BindingInformation {Port = newPortNumber};
                newBinding.BindingInformation = bindingInformation.ToString();
                website.Bindings.Add(newBinding);
            }
        }

        private static void UpdateAuthenticationTypes(Site website, VirtualApplicationPath applicationPath,
            IEnumerable<AuthenticationType> newAuthenticationTypes, Configuration appHostConfig)
        {
            // An empty sequence leaves authentication settings untouched. Each type is written at
            // the application's location path with its override mode and enabled flag.
            foreach (var authenticationType in newAuthenticationTypes)
            {
                var appLocationPath = new ApplicationIdentifier(website.Name, applicationPath).LocationPath;

                var authSection = appHostConfig.GetSection(
                    IisSchema.Authentication.AuthenticationSection(authenticationType.SectionName), appLocationPath);

                authSection.OverrideMode = authenticationType.AllowOverride ? OverrideMode.Allow : OverrideMode.Deny;

                authSection.SetEnabled(authenticationType.Enabled);
            }
        }

        private static void SetWebSocketsPingInterval(Site website, VirtualApplicationPath applicationPath, Configuration appHostConfig)
        {
            var appLocationPath = new ApplicationIdentifier(website.Name, applicationPath).LocationPath;

            var webSocketsSection = appHostConfig.GetSection("system.webServer/webSocket", appLocationPath);
            webSocketsSection.SetEnabled(true);
            // Besides enabling WebSockets at the application's location, this fixes the ping
            // interval at 20 seconds.
            webSocketsSection["pingInterval"] = TimeSpan.FromSeconds(20);
        }
        
        /// <summary>
        /// Checks run in this order, and the first failure throws its own exception.
        /// </summary>
        private void ValidateForCreate(WebsiteSettings websiteSettings)
        {
            _websiteValidator.ValidateSiteName(websiteSettings.Name);

            _websiteValidator.ValidatePort(websiteSettings.Port);

            _websiteValidator.ValidatePhysicalPath(websiteSettings.PhysicalPath);

            _websiteValidator.ValidateApplicationPoolName(websiteSettings.ApplicationPool.Name);

            _websiteValidator.ValidateApplicationPoolIdentity(
                identityType: websiteSettings.ApplicationPool.IdentityType,
                username: websiteSettings.ApplicationPool.UserName,
                password: websiteSettings.ApplicationPool.Password);
        }

        private ApplicationPool CreateApplicationPool(ApplicationPoolSettings applicationPoolSettings)
        {
            // The new pool already carries the settings' name, so ModifyApplicationPool applies
            // only the remaining values.
            var newAppPool = _serverManager.ApplicationPools.Add(applicationPoolSettings.Name);
            ModifyApplicationPool(newAppPool, applicationPoolSettings);
            return newAppPool;
        }

        private static void ModifyApplicationPool(ApplicationPool appPool, ApplicationPoolSettings applicationPoolSettings)
        {
            if (appPool.Name != applicationPoolSettings.Name)
                appPool.Name = applicationPoolSettings.Name;
            // The managed runtime is always set to "v4.0", whatever the settings say.
            appPool.ManagedRuntimeVersion = "v4.0";
            appPool.Recycling.PeriodicRestart.Time = applicationPoolSettings.RecycleInterval;
            appPool.ProcessModel.IdleTimeout = applicationPoolSettings.IdleTimeout;
            appPool.ProcessModel.IdentityType = applicationPoolSettings.IdentityType;
            // User name and password are written only for SpecificUser. With any other identity,
            // previously stored credentials on the pool are left as they are.
            if (appPool.ProcessModel.IdentityType == ProcessModelIdentityType.SpecificUser)
            {
                appPool.ProcessModel.UserName = applicationPoolSettings.UserName;
                appPool.ProcessModel.Password = applicationPoolSettings.Password;
            }
            appPool.ProcessModel.LoadUserProfile = applicationPoolSettings.LoadUserProfile;
            appPool.Enable32BitAppOnWin64 = applicationPoolSettings.Allow32BitApplications;
            appPool.Attributes["startMode"].Value = applicationPoolSettings.StartMode;
        }

        private void GiveAppPoolUserAccessToPhysicalPath(string physicalPath,
            ApplicationPoolSettings applicationPoolSettings)
        {
            // Maps the pool identity to the account that gets read access: a well-known SID for
            // the built-in accounts, the configured user for SpecificUser, and the "IIS APPPOOL\"
            // virtual account named after the pool for ApplicationPoolIdentity. Any other identity
            // type throws ArgumentOutOfRangeException.
            switch (applicationPoolSettings.IdentityType)
            {
                case ProcessModelIdentityType.LocalSystem:
                    SetBuiltinAccountSecurity(physicalPath, WellKnownSidType.LocalSystemSid);
                    break;

                case ProcessModelIdentityType.LocalService:
                    SetBuiltinAccountSecurity(physicalPath, WellKnownSidType.LocalServiceSid);
                    break;

                case ProcessModelIdentityType.NetworkService:
                    SetBuiltinAccountSecurity(physicalPath, WellKnownSidType.NetworkServiceSid);
                    break;

                case ProcessModelIdentityType.SpecificUser:
                    SetSpecificAccountSecurity(physicalPath, applicationPoolSettings.UserName);
                    break;

                case ProcessModelIdentityType.ApplicationPoolIdentity:
                    SetSpecificAccountSecurity(physicalPath, @"IIS APPPOOL\" + applicationPoolSettings.Name);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void SetSpecificAccountSecurity(string physicalPath, string userName)
        {
            _directorySecurity.SetPermissions(physicalPath, userName, FileSystemRights.Read, AccessControlType.Allow);
        }

        private void SetBuiltinAccountSecurity(string physicalPath, WellKnownSidType wellKnownSidType)
        {
            _directorySecurity.SetPermissions(physicalPath, wellKnownSidType, FileSystemRights.Read,
                AccessControlType.Allow);
        }
        
        /// <summary>
        /// Disposes the shared ServerManager, so this instance cannot be used afterwards.
        /// </summary>
        public void Dispose()
        {
            _serverManager.Dispose();
        }
    }
}
