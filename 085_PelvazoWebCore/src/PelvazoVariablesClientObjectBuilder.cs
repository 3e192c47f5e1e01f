/*
 * Collects product, settings, license and telemetry values into one view model that the
 * browser-side scripts read under the id "PelvazoVariables". The injected settings objects supply
 * their current values each time Build runs. The request parts (application path, anti-forgery
 * markup) come from the running ASP.NET context.
 */
using System.Web;
using GarmeFen.Core;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Caching;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// Builds PelvazoVariablesViewModel, the application-wide values page scripts read (the
    /// portal's upgrade, login and admin pages and the print scripts send it). Built again on
    /// every call, so changed settings show at once; the anti-forgery field belongs to the
    /// request, so it is not cached.
    /// </summary>
    public class PelvazoVariablesClientObjectBuilder : IPelvazoVariablesClientObjectBuilder
    {
        private readonly IProductInformation _productInformation;
        private readonly IIsInCloudSetting _isInCloud;
        private readonly FileUploadLimitInMegabytes _fileUploadLimit;
        private readonly SmtpServerIP _smtpServerIp;
        private readonly ExternalUrl _externalUrl;
        private readonly SupportEnabled _supportEnabled;
        private readonly ApplicationInsightsInstrumentationKey _instrumentationKey;
        private readonly ILicenseStore _licenseStore;
        private readonly ICopilotAccessLevels _copilotAccessLevels;

        public PelvazoVariablesClientObjectBuilder(IProductInformation productInformation,
            IIsInCloudSetting isInCloud,
            FileUploadLimitInMegabytes fileUploadLimit,
            SmtpServerIP smtpServerIp,
            ExternalUrl externalUrl,
            SupportEnabled supportEnabled,
            ApplicationInsightsInstrumentationKey instrumentationKey,
            ILicenseStore licenseStore,
            ICopilotAccessLevels copilotAccessLevels)
        {
            _productInformation = productInformation;
            _isInCloud = isInCloud;
            _fileUploadLimit = fileUploadLimit;
            _smtpServerIp = smtpServerIp;
            _externalUrl = externalUrl;
            _supportEnabled = supportEnabled;
            _instrumentationKey = instrumentationKey;
            _licenseStore = licenseStore;
            _copilotAccessLevels = copilotAccessLevels;
        }

        /// <summary>
        /// The name under which page scripts find this object.
        /// </summary>
        public string Id => "PelvazoVariables";
        public PelvazoCacheDependency CacheDependency => null;
        /// <summary>
        /// The object sets OverridesExisting to true, so it replaces any object already registered
        /// under the same id.
        /// </summary>
        public CacheExpireType CacheExpireType => CacheExpireType.Sliding;
        public string CacheKey => string.Empty;
        public bool OverridesExisting => true;

        public object Build()
        {
            // Only Major, Minor and Build of this version are sent, so a revision number never
            // reaches the client.
            var version = _productInformation.BuildVersionNumber;
            // Outside an application domain with a virtual path, "/" is used; a path such as
            // "/portal" becomes "/portal/", so scripts can append relative URLs directly.
            return new PelvazoVariablesViewModel
            {
                AppPath = VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath ?? "/"),
                ApplicationName = _productInformation.ProductName,
                Version = new AppVersionInfo { Major = version.Major, Minor = version.Minor, Build = version.Build },
                ApplicationSettings = new ApplicationSettingsViewModel
                {
                    FileUploadMaximumMegabytes = _fileUploadLimit.Value,
                    HelpUrlRedirectionServiceBase = HelpUrlGenerator.DocsBaseUrl(),
                    SmtpServerIP = _smtpServerIp.Value,
                    IsInCloud = _isInCloud.Value,
                    ExternalUrl = _externalUrl.Value,
                    NewLicenseFormat = _licenseStore.GetLicense().NewLicenseFormat,
                    CopilotDataAccess = _copilotAccessLevels.CanAccessData,
                },
                ApplicationInsights = new ApplicationInsightsViewModel
                {
                    InstrumentationKey = _instrumentationKey.Value,
                    Options = new ApplicationInsightsOptionsViewModel
                    {
                        applicationName = _productInformation.ProductName,
                        autoPageViewTracking = true,
                        autoLogTracking = true,
                        sessionInactivityTimeout = (int)System.TimeSpan.FromMinutes(30).TotalMilliseconds,
                    },
                },
                SupportEnabled = _supportEnabled.Value,
                AntiForgeryField = HttpContext.Current != null ? System.Web.Helpers.AntiForgery.GetHtml().ToString() : string.Empty,
            };
        }
    }
}
