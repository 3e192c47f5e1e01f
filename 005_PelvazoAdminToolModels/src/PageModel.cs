/*
 * Deploys and manages one IIS website or virtual application from the admin tool's settings: it
 * creates it, starts it, stops its pool, deletes it and reports its status. PageModel holds the
 * wanted name, port, application path and run-as identity. It also remembers the name and port it
 * last deployed with, so a later start can find and change the existing site after the user edits
 * those values. All IIS work goes through IWebsiteManager. The status check treats a site whose
 * application points at another physical path than the configured one as not deployed.
 */
namespace Pelvazo.AdminTool.Models
{
    using Autofac;
    using System;
    using System.Linq;
    using Pelvazo.AdminTool.Logging;
    using Pelvazo.AdminTool.Properties;
    using Pelvazo.Collections;
    using Pelvazo.Exceptions;
    using Pelvazo.IisManager;
    using Pelvazo.IisManager.Models;
    using Pelvazo.Time;
    using Pelvazo.Text;

    public class PageModel
    {
        readonly IWebsiteManager _websiteManager;
        /// <summary>
        /// Name and port of the last deployment. They are null until something is deployed and
        /// again after DeleteWebsite; StartWebsite and WebsiteStatus then fall back to the current
        /// WebsiteName and Port.
        /// </summary>
        int? _lastDeployedPort;
        string _lastDeployedWebsiteName;
        WebsiteState _websiteState;
        readonly IDefaultWebsiteDetector _defaultWebsiteDetector;
        readonly ILogger _logger;
        readonly IUrlFactory _urlFactory;
        readonly ApplicationConfiguration _appConfig;
        readonly WebsiteSettingsFactory _websiteSettingsFactory;
        readonly IBrowserSecurity _browserSecurity;
        readonly IClock _clock;
        readonly IGarmeFenProgramDataFolder _garmeFenProgramDataFolder;

        /// <summary>
        /// Defaults to the root path, so the model manages a whole website unless it is set to a
        /// sub-application path.
        /// </summary>
        public VirtualApplicationPath ApplicationPath { get; set; } = IisSchema.RootApplicationPath;

        public PageModel(IWebsiteManager websiteManager, 
            IDefaultWebsiteDetector defaultWebsiteDetector,
            ILogger logger, 
            IUrlFactory urlFactory, 
            ApplicationConfiguration appConfig,
            WebsiteSettingsFactory websiteSettingsFactory,
            IBrowserSecurity browserSecurity, 
            IClock clock,
            IGarmeFenProgramDataFolder garmeFenProgramDataFolder)
        {
            _websiteManager = websiteManager;
            _defaultWebsiteDetector = defaultWebsiteDetector;
            _logger = logger;
            _urlFactory = urlFactory;
            _appConfig = appConfig;
            _websiteSettingsFactory = websiteSettingsFactory;
            _browserSecurity = browserSecurity;
            _clock = clock;
            _garmeFenProgramDataFolder = garmeFenProgramDataFolder;
        }

        public string WebsiteName { get; set; }

        public string ApplicationName => ApplicationPath.Name;

        public string ApplicationPoolName() => ApplicationPoolName(WebsiteName);

        /// <summary>
        /// For the root path the pool takes the website's name, otherwise the application's name;
        /// for example, website "Shop" at the root gives pool "Shop", while an application named
        /// "api" gives pool "api".
        /// </summary>
        public string ApplicationPoolName(string websiteName) => (ApplicationPath == IisSchema.RootApplicationPath) ? websiteName : ApplicationName;

        public int Port { get; set; }

        public Microsoft.Web.Administration.ProcessModelIdentityType RunAsType { get; set; }

        public string RunAsUserName { get; set; }

        public string RunAsPassword { get; set; }

        public WebsiteState WebsiteState
        {
            get => _websiteState;
            // Any state other than NotDeployed records the current name and port as last deployed,
            // so a site found already deployed is tracked like one this model created.
            set
            {
                _websiteState = value;
                if (_websiteState != WebsiteState.NotDeployed)
                    UpdateLastDeployedDetails();
            }
        }

        public string WebsiteUrl
        {
            get
            {
                SiteModel site = _websiteManager.GetWebsite(WebsiteName);
                if (site == null)
                    return null;
                // First throws when no binding of the site uses Port, so a URL is available only
                // while the current Port matches one of the site's bindings.
                BindingModel binding = site.Bindings.First(b => b.Port == Port);
                return _urlFactory.Create(binding, ApplicationName);
            }
        }

        public void StopApplicationPool()
        {
            SiteModel site = _websiteManager.GetWebsite(WebsiteName);
            if (site == null)
                throw new WebsiteNotFoundException(WebsiteName);
            VirtualApplicationModel application = site.ApplicationWithPath(ApplicationPath);
            if (application == null)
                throw new ApplicationNotFoundException(ApplicationName, WebsiteName);
            // Stops the pool the application actually uses in IIS, which need not equal
            // ApplicationPoolName() if the settings were edited since deployment.
            _websiteManager.StopApplicationPool(application.ApplicationPool.Name);
        }

        public void StartWebsite(string physicalPath)
        {
            // Looks up the site under its last deployed name, so a renamed WebsiteName changes the
            // existing site instead of creating a second one.
            string originalWebsiteName = _lastDeployedWebsiteName ?? WebsiteName;
            SiteModel site = _websiteManager.GetWebsite(originalWebsiteName);
            if (site == null)
            {
                CreateWebsite(physicalPath);
            }
            else
            {
                VirtualApplicationModel application = site.ApplicationWithPath(ApplicationPath);
                if (application == null)
                    throw new ApplicationNotFoundException(ApplicationName, WebsiteName);
                // ModifyWebsite is addressed by the old name and old port, falling back to Port
                // when none is recorded, and receives settings built from the current values.
                if (HasSettingsChanged(site, application.ApplicationPool))
                    _websiteManager.ModifyWebsite(originalWebsiteName, _lastDeployedPort ?? Port, CreateWebsiteSettings(physicalPath));
            }
            // Starts the application under the new WebsiteName, since after a create or modify the
            // site carries that name.
            _websiteManager.StartApplication(new ApplicationIdentifier(WebsiteName, ApplicationPath));
            UpdateLastDeployedDetails();
        }

        void UpdateLastDeployedDetails()
        {
            _lastDeployedPort = Port;
            _lastDeployedWebsiteName = WebsiteName;
        }

        /// <summary>
        /// True when the site has no binding on Port, when its name or the pool identity type
        /// differs, or, only for a SpecificUser identity, when the user name or password differs;
        /// credentials are not compared for other identity types.
        /// </summary>
        bool HasSettingsChanged(SiteModel existingSite, ApplicationPoolModel existingApplicationPool) => 
            existingSite.Ports.None(p => p == Port) 
            || existingSite.Name != WebsiteName 
            || existingApplicationPool.IdentityType != RunAsType 
            || (existingApplicationPool.IdentityType == Microsoft.Web.Administration.ProcessModelIdentityType.SpecificUser
                        && (existingApplicationPool.UserName != RunAsUserName || existingApplicationPool.Password != RunAsPassword));

        public void DeleteWebsite()
        {
            // The site is fetched before deletion so its program data folder can be removed
            // afterwards, and the original path is kept in a local because the application branch
            // resets ApplicationPath.
            SiteModel site = _websiteManager.GetWebsite(_lastDeployedWebsiteName);
            VirtualApplicationPath applicationPath = ApplicationPath;
            if (applicationPath == IisSchema.RootApplicationPath)
                _websiteManager.DeleteWebsite(_lastDeployedWebsiteName);
            else
            {
                _websiteManager.DeleteApplication(new ApplicationIdentifier(_lastDeployedWebsiteName, ApplicationPath));
                ApplicationPath = IisSchema.RootApplicationPath; // Revert application path to root so that IIS status reports Not Deployed.
            }
            // Folder removal is skipped when the site could not be found before deletion.
            if (site != null)
                _garmeFenProgramDataFolder.Delete(site, new ApplicationIdentifier(_lastDeployedWebsiteName, applicationPath));
            ResetLastDeployedDetails();
        }

        void ResetLastDeployedDetails()
        {
            _lastDeployedPort = null;
            _lastDeployedWebsiteName = null;
        }

        public void CreateWebsite(string physicalPath)
        {
            WebsiteSettings settings = CreateWebsiteSettings(physicalPath);
            // A default IIS website is looked for only among sites bound to port 80, and it is
            // stopped only when the new site also wants port 80, which keeps the two from sharing
            // that binding.
            SiteModel defaultWebsite = _websiteManager.GetWebsites().Where(s => s.Ports.Contains(80)).FirstOrDefault(s => _defaultWebsiteDetector.IsDefaultIisWebsite(s.Name));
            if (Port == 80 && defaultWebsite != null)
            {
                _logger.Log(Resources.Message_DefaultWebsiteDetected.FormatWith(defaultWebsite.Name));
                _websiteManager.StopWebsite(defaultWebsite.Name);
            }
            _websiteManager.CreateWebsite(settings);
            // Waits for IIS to report real states before browser exemptions are added and the
            // deployment is recorded.
            WaitUntilWebsiteStateNotUnknown();
            _browserSecurity.AddInternetExplorerAndEdgeSecurityExemptions();
            UpdateLastDeployedDetails();
        }

        void WaitUntilWebsiteStateNotUnknown()
        {
            // Polls up to 30 times with a one-second wait between tries, about 30 seconds in all;
            // if a state is still Unknown after the last try, the method returns without throwing.
            for (var attempt = 0; attempt < 30; ++attempt)
            {
                SiteModel site = _websiteManager.GetWebsite(WebsiteName);
                VirtualApplicationModel application = site.ApplicationWithPath(ApplicationPath);
                if (site.State != Microsoft.Web.Administration.ObjectState.Unknown
                    && application.ApplicationPool.State != Microsoft.Web.Administration.ObjectState.Unknown)
                {
                    _logger.Log(Resources.Message_WebsiteStateReady.FormatWith($"{site.Name}:{application.Path}", site.State, application.ApplicationPool.State));
                    return;
                }
                else
                    _logger.Log(Resources.Message_WaitingForWebsite.FormatWith($"{site.Name}:{application.Path}", site.State, application.ApplicationPool.State));
                _clock.Wait(1000);
            }
        }

        WebsiteSettings CreateWebsiteSettings(string physicalPath) => 
            _websiteSettingsFactory.Create(
                WebsiteName,
                ApplicationPath,
                Port,
                ApplicationPoolName(),
                RunAsType,
                RunAsUserName,
                RunAsPassword,
                physicalPath);

        public WebsiteState WebsiteStatus()
        {
            try
            {
                // Exceptions raised while reading the state are logged and reported as NotDeployed
                // instead of being passed on to the caller.
                SiteModel site = _websiteManager.GetWebsite(_lastDeployedWebsiteName ?? WebsiteName);
                VirtualApplicationModel application = site?.ApplicationWithPath(ApplicationPath);
                // An application whose physical path differs from the configured
                // WebsitePhysicalPath is not this tool's deployment, so it reports NotDeployed.
                if (site == null || application == null || application.PhysicalPath != _appConfig.WebsitePhysicalPath)
                    return WebsiteState.NotDeployed;
                // The site state and pool state are first combined by WorstState, then mapped by
                // ToWebsiteState.
                return ToWebsiteState(site.State.WorstState(application.ApplicationPool.State));
            }
            catch (Exception ex)
            {
                _logger.Log(Resources.Message_ErrorReadingWebsiteStatus.FormatWith(ex.Message));
                return WebsiteState.NotDeployed;
            }
        }

        /// <summary>
        /// Maps to Running or Stopped when IsRunning or IsStopped holds; any state for which
        /// neither holds maps to NotDeployed.
        /// </summary>
        static WebsiteState ToWebsiteState(Microsoft.Web.Administration.ObjectState state)
        {
            if (state.IsRunning())
                return WebsiteState.Running;
            if (state.IsStopped())
                return WebsiteState.Stopped;
            return WebsiteState.NotDeployed;
        }
    }
}
