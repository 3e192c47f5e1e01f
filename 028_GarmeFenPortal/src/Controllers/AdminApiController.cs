/*
 * Exposes system-administration operations as controller actions that mostly return JSON for a
 * generated TypeScript client. The areas covered are first-run database and license setup,
 * organization creation and update, authentication and settings changes, feature-switch overrides,
 * admin notifications and invitations, draining mode, error-report download, resource-history XML
 * compression and storage-limit figures. Each action binds request values, delegates to one or a
 * few injected services and wraps the outcome in a JsonNetResult or another ActionResult. The
 * database setup actions catch every exception and turn it into a Fail InitializeDatabaseResult,
 * and ChangeLicense turns only LicenseInvalidException into a 403; the other actions let
 * exceptions propagate. The controller keeps no mutable state of its own, and work for a single
 * organization runs inside a child dependency scope that is created and disposed within each call.
 */
using Pelvazo.Primitives;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.ApiService.Models;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.FeatureSwitching;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Admin;
using GarmeFen.Portal.Helpers.Admin.Database;
using GarmeFen.Portal.Helpers.Admin.Email;
using GarmeFen.Portal.Helpers.ApplicationInsights;
using GarmeFen.Portal.Helpers.Authentication;
using GarmeFen.Portal.Helpers.Notifications;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Models.Admin;
using GarmeFen.Portal.Models.Admin.Database;
using GarmeFen.Portal.Models.Diagnostics;
using GarmeFen.Portal.Modules;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using Pelvazo.FeatureSwitching;
using Pelvazo.ServiceBus.Api;
using Pelvazo.Text;
using Pelvazo.Threading;
using Pelvazo.Time;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Licensing;
using Pelvazo.Web.Core.Model;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources.DataSource;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// TypeScript service for the AdminApi controller.
    /// </summary>
    [PelvazoRoute(AllowPreStartup = true, AllowAnonymous = true)]
    [SessionState(System.Web.SessionState.SessionStateBehavior.Disabled)]
    [SystemAdministratorsOnly]
    [TypeScriptService]
    public class AdminApiController : Controller
    {
        /// <summary>
        /// Checked only by CurrentAuthenticationConfiguration, to report whether the
        /// AccessApplication tenant permission is licensed.
        /// </summary>
        private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;
        private readonly IAuthenticationConfigurationManager _authenticationConfigurationManager;
        /// <summary>
        /// Handles authentication changes made through ChangeAuthenticationConfiguration, while
        /// _authenticationConfigurationManager only reads the current configuration or builds a
        /// fresh one.
        /// </summary>
        private readonly IRecoverableAuthenticationConfigurationManager _recoverableAuthConfiguration;
        /// <summary>
        /// Cast to string in CreateResult, so every setup result carries the external URL as it
        /// stands after the attempt.
        /// </summary>
        private readonly ExternalUrl _externalUrl;
        private readonly IAdminApiLicensePresenter _adminApiLicensePresenter;
        private readonly IDatabaseInitializer _databaseInitializer;
        private readonly ISystemAdministrationAuthorization _systemAdministrationAuthorization;
        private readonly IOrganizationCreator _organizationCreator;
        private readonly IPersistenceManager _persistenceManager;
        private readonly IDataServerInitializer _dataServerInitializer;
        private readonly ILogger _logger;
        /// <summary>
        /// Parent scope from which UpdateOrganization and InitializeOrganization open child scopes
        /// that register an organization module, so the organization initializer they resolve is
        /// bound to that organization.
        /// </summary>
        private readonly ILifetimeScope _scope;
        private readonly IServiceBus _serviceBus;
        private readonly IAdminEmailer _emailApi;
        /// <summary>
        /// Run one after another by RunWarmupActions, in the order the container supplies them.
        /// </summary>
        private readonly IEnumerable<ISystemWarmupAction> _warmupActions;
        private readonly ISystemSettingsStore _systemSettingsStore;
        private readonly TenantAlias _tenantAlias;
        private readonly TelemetryConfig _telemetryConfig;
        /// <summary>
        /// Catalogue of known system settings. ChangeSystemSetting and ReadSystemSetting find an
        /// entry by its Key, and a name with no entry is ignored or read as empty.
        /// </summary>
        private readonly IEnumerable<IVisitableSetting<ISystemSettingsStore>> _visitableSystemSettings;
        private readonly IProductInformation _productInformation;
        private readonly IOrgSettingsStore _orgSettingsStore;
        /// <summary>
        /// Catalogue of organization-level settings, searched by key in the same way for
        /// ChangeOrganizationSetting.
        /// </summary>
        private readonly IEnumerable<IVisitableSetting<IOrgSettingsStore>> _visitableOrgSettings;
        private readonly IUserInvitationEmailService _userInvitation;
        private readonly IAzureB2CUserMigrator _azureB2CUserMigrator;
        private readonly IDrainingModeManager _drainingModeManager;
        private readonly IErrorReportsRepository _errorReportsRepository;
        private readonly IAllAnalyticsQueryCubeObjectsRefresher _allAnalyticsQueryCubeObjectsRefresher;
        private readonly IAvailableFeatureSwitches _availableFeatureSwitches;
        /// <summary>
        /// Used to set overrides and to report whether a switch has one; clearing an override goes
        /// through _applicationSettingsFeatureSwitchOverrideProvider instead.
        /// </summary>
        private readonly IFeatureSwitchOverrideProvider _featureSwitchOverrideProvider;
        private readonly IResourceHistoryXmlCompressor _historyXmlCompressor;
        private readonly ApplicationSettingsFeatureSwitchOverrideProvider _applicationSettingsFeatureSwitchOverrideProvider;
        private readonly IResourceHistoryCreator _resourceHistoryCreator;
        private readonly IBackgroundRunner _backgroundRunner;
        /// <summary>
        /// Setting descriptor that ResetCustomTimeoutGracePeriod writes to the system settings
        /// store, together with _longRunningQueryEmailArtifactSetting.
        /// </summary>
        private readonly CustomTimeoutStartDate _customTimeoutStartDate;
        private readonly LongRunningQueryEmailArtifactSetting _longRunningQueryEmailArtifactSetting;
        private readonly ITenantAdminInitializer _tenantAdminInitializer;
        private readonly ISecurityPrincipalProvider _principalProvider;
        private readonly IAllModelsLimitInfoManager _allModelsLimitInfoManager;
        /// <summary>
        /// Source of the license info that ExtendStorageLimitPeriod reads, changes and writes back.
        /// </summary>
        private readonly ILicenseStore _licenseStore;
        private readonly IClock _clock;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdminApiController" /> class.
        /// </summary>
        public AdminApiController(
            ILicensedFeaturesProvider licensedFeaturesProvider,
            IAuthenticationConfigurationManager authenticationConfigurationManager,
            IRecoverableAuthenticationConfigurationManager recoverableAuthConfiguration,
            ExternalUrl externalUrl,
            IAdminApiLicensePresenter adminApiLicensePresenter,
            IDatabaseInitializer databaseInitializer,
            ISystemAdministrationAuthorization systemAdministrationAuthorization,
            IOrganizationCreator organizationCreator,
            IPersistenceManager persistenceManager,
            IDataServerInitializer dataServerInitializer,
            ILogger logger,
            ILifetimeScope scope,
            IServiceBus serviceBus,
            IAdminEmailer emailApi,
            IEnumerable<ISystemWarmupAction> warmupActions,
            ISystemSettingsStore systemSettingsStore,
            TenantAlias tenantAlias,
            TelemetryConfig telemetryConfig,
            IEnumerable<IVisitableSetting<ISystemSettingsStore>> visitableSystemSettings,
            IProductInformation productInformation,
            IOrgSettingsStore orgSettingsStore,
            IEnumerable<IVisitableSetting<IOrgSettingsStore>> visitableOrgSettings,
            IUserInvitationEmailService userInvitation,
            IAzureB2CUserMigrator azureB2CUserMigrator,
            IDrainingModeManager drainingModeManager,
            IErrorReportsRepository errorReportsRepository,
            IAllAnalyticsQueryCubeObjectsRefresher allAnalyticsQueryCubeObjectsRefresher,
            IAvailableFeatureSwitches availableFeatureSwitches,
            IFeatureSwitchOverrideProvider featureSwitchOverrideProvider,
            ApplicationSettingsFeatureSwitchOverrideProvider applicationSettingsFeatureSwitchOverrideProvider,
            IResourceHistoryXmlCompressor historyXmlCompressor,
            IResourceHistoryCreator resourceHistoryCreator,
            IBackgroundRunner backgroundRunner,
            CustomTimeoutStartDate customTimeoutStartDate,
            LongRunningQueryEmailArtifactSetting longRunningQueryEmailArtifactSetting,
            ITenantAdminInitializer tenantAdminInitializer,
            ISecurityPrincipalProvider principalProvider,
            IAllModelsLimitInfoManager allModelsLimitInfoManager,
            ILicenseStore licenseStore,
            IClock clock)
        {
            // Stores each injected dependency without checking it.
            _licensedFeaturesProvider = licensedFeaturesProvider;
            _authenticationConfigurationManager = authenticationConfigurationManager;
            _recoverableAuthConfiguration = recoverableAuthConfiguration;
            _externalUrl = externalUrl;
            _adminApiLicensePresenter = adminApiLicensePresenter;
            _databaseInitializer = databaseInitializer;
            _systemAdministrationAuthorization = systemAdministrationAuthorization;
            _organizationCreator = organizationCreator;
            _persistenceManager = persistenceManager;
            _dataServerInitializer = dataServerInitializer;
            _logger = logger;
            _scope = scope;
            _serviceBus = serviceBus;
            _emailApi = emailApi;
            _warmupActions = warmupActions;
            _systemSettingsStore = systemSettingsStore;
            _tenantAlias = tenantAlias;
            _telemetryConfig = telemetryConfig;
            _visitableSystemSettings = visitableSystemSettings;
            _productInformation = productInformation;
            _orgSettingsStore = orgSettingsStore;
            _visitableOrgSettings = visitableOrgSettings;
            _userInvitation = userInvitation;
            _azureB2CUserMigrator = azureB2CUserMigrator;
            _drainingModeManager = drainingModeManager;
            _errorReportsRepository = errorReportsRepository;
            _allAnalyticsQueryCubeObjectsRefresher = allAnalyticsQueryCubeObjectsRefresher;
            _availableFeatureSwitches = availableFeatureSwitches;
            _featureSwitchOverrideProvider = featureSwitchOverrideProvider;
            _applicationSettingsFeatureSwitchOverrideProvider = applicationSettingsFeatureSwitchOverrideProvider;
            _historyXmlCompressor = historyXmlCompressor;
            _resourceHistoryCreator = resourceHistoryCreator;
            _backgroundRunner = backgroundRunner;
            _customTimeoutStartDate = customTimeoutStartDate;
            _longRunningQueryEmailArtifactSetting = longRunningQueryEmailArtifactSetting;
            _tenantAdminInitializer = tenantAdminInitializer;
            _principalProvider = principalProvider;
            _allModelsLimitInfoManager = allModelsLimitInfoManager;
            _licenseStore = licenseStore;
            _clock = clock;
        }

        /// <summary>
        /// Gets the license information for the license key provided - this is called before any database setup has been completed.
        /// </summary>
        public JsonNetResult<ClientLicenseInfo> LicenseInfoForNew(Guid licenseKey)
        {
            // The key comes straight from the request, and the presenter builds the client view of
            // that license.
            var response = _adminApiLicensePresenter.GetLicenseInfoForNew(licenseKey);
            return JsonNetResult.CreateForTypeScript(response);
        }

        /// <summary>
        /// Initializes the server with the specified existing database configuration - called if user selects to use an existing Pelvazo database.
        /// </summary>
        /// <param name="databaseConfig">The database configuration.</param>
        public async Task<JsonNetResult<InitializeDatabaseResult>> InitializeExisting(DatabaseConfig databaseConfig)
        {
            try
            {
                // Any failure while connecting, such as a bad server name or credentials, lands in
                // the catch below instead of reaching the client as an HTTP error.
                await _databaseInitializer.ConnectToExistingDatabase(databaseConfig);
                return CreateResult(Status.Pass);
            }
            catch (Exception e)
            {
                // The log entry names the database and server the caller supplied, and the client
                // receives only the exception message.
                _logger.Warning(e, "Attempt to connect to an existing Pelvazo database ({DatabaseName} on {Server}) failed", databaseConfig.DatabaseName, databaseConfig.ServerConfig.Server);
                return CreateResult(Status.Fail, e.Message);
            }
        }

        /// <summary>
        /// Gets a model that represents initial configuration for a NEW database.
        /// </summary>
        public JsonNetResult<InitializationConfig> DefaultInitializationConfig()
        {
            // Builds the starting model for the new-database form: the base URL of the current
            // request becomes the suggested external URL, and the license key is left empty for
            // the user to fill in.
            return JsonNetResult.CreateForTypeScript(new InitializationConfig
            {
                ExternalUrl = new Request(Request).BaseUrl(),
                Database = _databaseInitializer.ConfigurationForNewDatabase(),
                LicenseKey = null,
                Authentication = SecurityConfigurationViewModel.FromServerModel(_authenticationConfigurationManager.CreateNewConfiguration()),
                LicenseType = _productInformation.DefaultLicenseKey == Guid.Empty ? LicenseType.Custom : LicenseType.Default,
                ReportProductUsage = ReportProductUsage.Default
            });
        }

        /// <summary>
        /// Initializes the server with the specified new init model - called if user selects to create a new Pelvazo database.
        /// </summary>
        public async Task<JsonNetResult<InitializeDatabaseResult>> InitializeNew(InitializationConfig config)
        {
            try
            {
                // With LicenseType.Default the product's built-in key is used and
                // config.LicenseKey is ignored; otherwise the supplied nullable key is unwrapped
                // with GetValueOrDefault.
                var licenseKey = config.LicenseType == LicenseType.Default ? _productInformation.DefaultLicenseKey : config.LicenseKey.GetValueOrDefault();
                // The database is created before the license is applied, so if SetLicense or
                // AuthorizeCurrentUser throws, the database setup has already taken place even
                // though the client is told Fail.
                await _databaseInitializer.InitializeNewDatabase(config.Database,
                    config.ExternalUrl,
                    SecurityConfigurationViewModel.ToServerModel(config.Authentication),
                    config.ReportProductUsage);
                // ignoreLicenseError is false, so an invalid license throws here and the catch
                // below reports it as Fail.
                _adminApiLicensePresenter.SetLicense(licenseKey, ignoreLicenseError: false);
                // Runs only after the database and license steps succeed, and grants the calling
                // user system administration rights on the new installation.
                _systemAdministrationAuthorization.AuthorizeCurrentUser();
                return CreateResult(Status.Pass);
            }
            catch (Exception e)
            {
                // Logs the target database and server from the submitted config, then returns the
                // exception message to the client.
                _logger.Warning(e, "Attempt to initialize a new Pelvazo database ({DatabaseName} on {Server}) failed", config.Database.DatabaseName, config.Database.ServerConfig.Server);
                return CreateResult(Status.Fail, e.Message);
            }
        }

        /// <summary>
        /// Performs an initialization of the already connected Pelvazo database.
        /// </summary>
        public JsonNetResult<InitializeDatabaseResult> InitializeConnectedDatabase()
        {
            try
            {
                // Works on whatever database is already connected, so it takes no configuration,
                // and failures are reported the same way as in the other setup actions.
                _databaseInitializer.InitializeConnectedDatabase();
                return CreateResult(Status.Pass);
            }
            catch (Exception e)
            {
                _logger.Warning(e, "Attempt to initialize the connected database failed");
                return CreateResult(Status.Fail, e.Message);
            }
        }

        /// <summary>
        /// Runs the warmup actions.
        /// </summary>
        public async Task RunWarmupActions()
        {
            // Actions run one at a time, each awaited before the next starts. An exception from
            // one action stops the remaining ones and propagates to the caller.
            foreach (var action in _warmupActions)
            {
                await action.Run();
            }
        }

        /// <summary>
        /// Shared result builder for the setup actions. The message is null on success and the
        /// exception message on failure, and the external URL is read at the moment the result is
        /// created.
        /// </summary>
        private JsonNetResult<InitializeDatabaseResult> CreateResult(Status status, string message = null)
        {
            return JsonNetResult.CreateForTypeScript(new InitializeDatabaseResult(status)
            {
                ExternalUrl = (string)_externalUrl,
                Message = message
            });
        }

        /// <summary>
        /// Create a new organization
        /// </summary>
        public void CreateOrganization(NewOrganizationConfig config)
        {
            // Creates the organization record by name first, then hands it to
            // InitializeOrganization so its data servers are configured inside a scope bound to
            // that organization.
            var organization = _organizationCreator.CreateOrganization(config.Name);
            InitializeOrganization(config.DataServerConfig, organization);
        }
        
        /// <summary>
        /// Update an existing organization
        /// </summary>
        public void UpdateOrganization(string name, NewDataServerConfig config)
        {
            // The name must match an existing organization. If none is found, the call logs a
            // warning and returns normally, so the client sees success either way.
            var organization = _persistenceManager.GetOrganization(name);
            if (organization == null)
            {
                _logger.Warning("Couldn't find organization: {OrganizationName} to update.", name);
                return;
            }

            // The child scope registers the organization module, so services resolved inside it
            // work against this organization; disposing the scope releases them when the block
            // ends.
            using (var scope = _scope.BeginLifetimeScope(builder => builder.RegisterModule(OrganizationModule.ForOrganization(organization))))
            {
                var orgInitializer = scope.Resolve<IOrganizationInitializer>();
                // A null config is passed on as null to both the warehouse and the cube server
                // initializers, and the warehouse is always configured before the cube server.
                orgInitializer.InitializeWarehouseConfig(config?.Warehouse);
                orgInitializer.InitializeCubeServerConfig(config?.CubeServer);
            }
        }

        private void InitializeOrganization(NewDataServerConfig initialDataServerConfig, Organization organization)
        {
            // Same per-organization scope as UpdateOrganization, but the whole initial data server
            // config is handed over in a single call.
            using (var scope = _scope.BeginLifetimeScope(builder => builder.RegisterModule(OrganizationModule.ForOrganization(organization))))
            {
                scope.Resolve<IOrganizationInitializer>().InitializeOrganization(initialDataServerConfig);
            }
        }

        /// <summary>
        /// Gets a model that represents new organization data.
        /// </summary>
        public JsonNetResult<NewOrganizationConfig> NewOrganizationModel()
        {
            // Template for the new-organization form: the name starts empty, the two flags tell
            // the client which data servers can be configured, and the data server section is
            // prefilled with defaults.
            var result = new NewOrganizationConfig
            {
                Name = string.Empty,
                CubeServerSupported = _dataServerInitializer.IsCubeServerSupported,
                WarehouseSupported = _dataServerInitializer.IsWarehouseSupported,
                DataServerConfig = _dataServerInitializer.DefaultDataServerConfig()
            };
            return JsonNetResult.CreateForTypeScript(result);
        }

        /// <summary>
        /// Returns whether the organization with the specified name exists
        /// </summary>
        public JsonNetResult<bool> OrganizationExists(string name)
            => JsonNetResult.CreateForTypeScript(_organizationCreator.OrganizationExists(name));

        /// <summary>
        /// Tests the connections.
        /// </summary>
        public async Task<JsonNetResult<TestConnectionsResult>> TestDataServerConnection(NewDataServerConfig config)
        {
            // The connection test result is passed through unchanged; failures are expected to be
            // reported inside TestConnectionsResult, since nothing is caught here.
            return JsonNetResult.CreateForTypeScript(await _dataServerInitializer.TestDataServerConnection(config));
        }

        /// <summary>
        /// Gets the authentication configuration.
        /// </summary>
        public JsonNetResult<AuthenticationViewModel> CurrentAuthenticationConfiguration()
        {
            // Pairs the current security configuration, converted to its view model, with whether
            // the AccessApplication permission is licensed.
            return JsonNetResult.CreateForTypeScript(new AuthenticationViewModel
            {
                SecurityConfiguration = SecurityConfigurationViewModel.FromServerModel(_authenticationConfigurationManager.CurrentConfiguration()),
                IsLicensedForGuestUser = _licensedFeaturesProvider.IsLicensed(TenantPermissionAction.AccessApplication)
            });
        }

        /// <summary>
        /// Changes the authentication configuration.
        /// </summary>
        public Task<JsonNetResult<AuthConfigChangeResult>> ChangeAuthenticationConfiguration(SecurityConfigurationViewModel config)
            => JsonNetResult.CreateForTypeScript(_recoverableAuthConfiguration.ChangeConfiguration(config));

        /// <summary>
        /// Change the Pelvazo license key
        /// </summary>
        public ActionResult ChangeLicense(Guid licenseKey, bool ignoreLicenseError = false)
        {
            // Only LicenseInvalidException is handled; any other exception propagates as a normal
            // server error.
            try
            {
                // With ignoreLicenseError set to true, the presenter is asked to apply the key
                // even when it reports a license problem.
                _adminApiLicensePresenter.SetLicense(licenseKey, ignoreLicenseError);
                return new EmptyResult();
            }
            catch(LicenseInvalidException e)
            {
                // 403 together with TrySkipIisCustomErrors lets the exception message reach the
                // client as the response body instead of being replaced by an IIS error page.
                Response.StatusCode = 403;
                Response.TrySkipIisCustomErrors = true;
                return new ContentResult { Content = e.Message };
            }
        }

        /// <summary>
        /// Change a system settings
        /// </summary>
        [PelvazoRoute(AllowPreStartup = true)]
        public void ChangeSystemSetting(string name, string value)
        {
            // Goes through the shared ChangeSetting path, so an unknown name makes no change.
            ChangeSetting(name, value, _visitableSystemSettings, _systemSettingsStore);

            //This triggers a configuration refresh of the TenantName, used in AppInsights Telemetry:
            if (name == _tenantAlias.Key)
            {
                _telemetryConfig.TenantName = value;
            }
        }

        /// <summary>
        /// Change a organization setting
        /// </summary>
        [PelvazoRoute(OrganizationRoute = true)]
        public void ChangeOrganizationSetting(string name, string value)
        {
            // Same path as system settings, using the organization catalogue and store; the
            // OrganizationRoute attribute on this action selects the organization.
            ChangeSetting(name, value, _visitableOrgSettings, _orgSettingsStore);
        }

        /// <summary>
        /// Shared write path for system and organization settings. The first catalogue entry whose
        /// Key equals the name exactly (case-sensitive) is used; if there is none, nothing is
        /// written and no error is raised.
        /// </summary>
        private static void ChangeSetting<T>(string name, string value, IEnumerable<IVisitableSetting<T>> visitableSettings, T settingsStore) where T : ISettingsStore
        {
            visitableSettings.FirstOrNone(s => s.Key == name).Do(s =>
            {
                // The visitor turns the raw request string into the stored form for this
                // particular setting type, so each setting decides how its value is parsed.
                var serializedValue = s.Accept(new SerializeChangedSettingValueVisitor<T>(value));
                // The write happens inside the store's ChangeSettings callback, where the setting
                // puts its serialized value through the writer it is given.
                settingsStore.ChangeSettings(w => s.WriteTo(w, serializedValue));
            });
        }

        /// <summary>
        /// Read a system settings value
        /// </summary>
        public JsonNetResult<string> ReadSystemSetting(string name)
        {
            // Looks up the setting by exact key and reads its current value from the system store.
            // An unknown name returns string.Empty instead of failing.
            return JsonNetResult.Create(_visitableSystemSettings.FirstOrNone(s => s.Key == name).Select(s => _systemSettingsStore.GetSetting(s)).Or(string.Empty));
        }

        /// <summary>
        /// Gets the feature switches.
        /// </summary>
        public JsonNetResult<IEnumerable<FeatureSwitchItem>> GetFeatureSwitches(IList<string> specificSwitches)
        {
            // Builds one item per available switch from the switch map: the key, the map's enabled
            // value, and whether an override exists for it.
            return JsonNetResult.CreateForApi<IEnumerable<FeatureSwitchItem>>(
                _availableFeatureSwitches.AvailableSwitchesMap
                                         .Select(kvp =>
                                                 {
                                                     var key = kvp.Key;
                                                     var enabled = kvp.Value;
                                                     var hasOverride = _featureSwitchOverrideProvider.GetOverride(kvp.Key).HasValue;
                                                     return new FeatureSwitchItem(key, enabled, hasOverride);
                                                 })
                                         .Where(fs => specificSwitches.Count == 0
                                                      || specificSwitches.Any(ss => ss.EqualsIgnoreCase(fs.Key)))
                                         .ToList());
        }

        /// <summary>
        /// Sets the feature switch.
        /// </summary>
        /// <param name="featureSwitchKey">The feature switch key.</param>
        /// <param name="value">The value. When <c>null</c>, the override will get cleared.</param>
        public JsonNetResult<FeatureSwitchItem> SetFeatureSwitch(string featureSwitchKey, bool? value)
        {
            // Only keys present in the available-switch map can be changed; any other key throws
            // NotFoundException before anything is written.
            if (!_availableFeatureSwitches.AvailableSwitchesMap.Keys.Contains(featureSwitchKey))
            {
                throw new NotFoundException();
            }

            // true or false sets an override through the general override provider, while null
            // clears it through the application-settings provider.
            if (value.HasValue)
            {
                _featureSwitchOverrideProvider.Override(featureSwitchKey, value.Value);
            }
            else
            {
                _applicationSettingsFeatureSwitchOverrideProvider.ClearOverride(featureSwitchKey);
            }

            // Builds the response after the change, so it reflects the switch's enabled state and
            // override flag as they are now.
            return JsonNetResult.CreateForApi(new FeatureSwitchItem(featureSwitchKey, _availableFeatureSwitches.IsEnabled(featureSwitchKey), _featureSwitchOverrideProvider.GetOverride(featureSwitchKey).HasValue));
        }

        /// <summary>
        /// Broadcast a notification
        /// </summary>
        public void NotifyLoggedInUsers(string message, string localizedMessageName = null)
        {
            // Broadcast goes over the service bus, so every subscriber gets the same message and
            // optional localization key.
            _serviceBus.Broadcast(new NotificationMessage(message, localizedMessageName));
        }

        /// <summary>
        /// Emails all users that have the admin role.
        /// </summary>
        public async Task EmailAllAdmins(LocalizedEmail message)
        {
            // CancellationToken.None means the send cannot be cancelled by the request; it runs
            // until the emailer finishes or throws.
            await _emailApi.EmailAllAdmins(message, CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// Emails all users that have the admin role, with a brand template.
        /// </summary>
        public async Task EmailAllAdminsFromTemplate([FromJsonNetBody] BrandedEmailRequest brandedEmailRequest)
        {
            // The request body is bound with FromJsonNetBody, and only its template code and
            // template data are forwarded to the emailer.
            await _emailApi.EmailAllAdminsFromTemplate(brandedEmailRequest.TemplateCode, brandedEmailRequest.TemplateData, CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets all email addresses of users that have the admin role.
        /// </summary>
        public JsonNetResult<IEnumerable<string>> AllAdminEmailAddresses()
        {
            // The address list is passed on exactly as the emailer returns it.
            var emailAddresses = _emailApi.AllAdminEmailAddresses();
            return JsonNetResult.Create(emailAddresses);
        }

        /// <summary>
        /// Invites a user as a Partner Admin, via email.
        /// </summary>
        public async Task InvitePartner(string userName, string partnerEmailDomain)
        {
            // Only forwards the user name and email domain to the invitation service.
            await _userInvitation.InvitePartner(userName, partnerEmailDomain);
        }

        /// <summary>
        /// Invites a Pelvazo user as an Admin, via email.
        /// </summary>
        public async Task InviteAdminsAndPartners(string adminEmailsString)
        {
            var emailParts = adminEmailsString.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var emailPart in emailParts)
            {
                // Each entry is trimmed and split on '@'. An entry with no '@' is skipped without
                // an error, and for an entry with more than one '@', only the first two parts are
                // passed on.
                var splitByTld = emailPart.Trim().Split('@');
                if (splitByTld.Length < 2)
                {
                    continue;
                }
                // Invitations are sent one at a time in list order. If one throws, the ones after
                // it are not sent.
                await _userInvitation.InviteAdminOrPartner(splitByTld[0], splitByTld[1]).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Adds an existing, saved Pelvazo user, as an admin, via ObjectId.
        /// </summary>
        public void AddAdminByObjectId(string objectId)
        {
            // Throws NotFoundException both when no principal has this ID and when the principal
            // found is not a User.
            var user = _principalProvider.FromId(objectId) as User ??
                throw new NotFoundException($"User with object ID {objectId} not found.");
            // The user is added with the second argument set to false.
            _tenantAdminInitializer.AddUserAsAdmin(user, false);
        }

        /// <summary>
        /// Migrate all users from B2C to a different B2C tenant, via Object Id.
        /// </summary>
        public async Task MigrateB2CUsers()
        {
            // Migrates every user in a single call that cannot be cancelled from here.
            await _azureB2CUserMigrator.MigrateAll(CancellationToken.None);
        }

        /// <summary>
        /// Toggles the draining mode.
        /// </summary>
        public JsonNetResult<bool> ToggleDrainingMode()
        {
            // Reads the current state and negates it. If draining mode is off, it is switched on
            // and true is returned.
            var drainingModeEnabled = !_drainingModeManager.IsDrainingModeEnabled();
            EnableDrainingMode(drainingModeEnabled);
            return JsonNetResult.Create(drainingModeEnabled);
        }
        /// <summary>
        /// Sets draining mode directly to the given value, and ToggleDrainingMode also uses it to
        /// apply its result.
        /// </summary>
        public void EnableDrainingMode(bool enabled)
        {
            _drainingModeManager.EnableDrainingMode(enabled);
        }

        /// <summary>
        /// Resets the custom timeout grace period - both the Custom Timeout Start Date & the custom timeout email artifact setting.
        /// </summary>
        public void ResetCustomTimeoutGracePeriod()
        {
            // The two settings are written in separate ChangeSettings calls, start date first. The
            // start date becomes the current time, and the email artifact is reset to
            // NeverSentEmail.
            _systemSettingsStore.ChangeSettings(w => SettingWriter.Set(w, _customTimeoutStartDate, CustomTimeoutStartDateValue.Now));
            _systemSettingsStore.ChangeSettings(w => SettingWriter.Set(w, _longRunningQueryEmailArtifactSetting, LongRunningQueryEmailArtifact.NeverSentEmail));
        }

        /// <summary>
        /// Returns the list of all error report file names currently stored in the system.
        /// </summary>
        public JsonNetResult<IEnumerable<string>> AllErrorReports()
        {
            // The repository's file names are returned as they are.
            return JsonNetResult.Create(_errorReportsRepository.ListAll());
        }

        /// <summary>
        /// Returns a error report file matching a given name.
        /// </summary>
        public ActionResult DownloadErrorReport(string fileName)
        {
            // A name the repository does not recognise gives a 404, and otherwise the file's bytes
            // are sent with its stored MIME type and file name.
            var file = _errorReportsRepository.GetByName(fileName);
            return file == null
                       ? (ActionResult)HttpNotFound()
                       : File(file.Data, file.MimeType, file.FileName);
        }

        /// <summary>
        /// Refreshes the cube (models + tabular) metadata.
        /// </summary>
        public async Task<ActionResult> RefreshAnalyticsQueryCubeObjects()
        {
            // Bypass the cache when fetching the cube metadata.
            using (CacheProvider.OverrideCacheProvider(CacheProvider.NoResourceCacheProvider))
            await _allAnalyticsQueryCubeObjectsRefresher.Refresh().ConfigureAwait(false);

            // Reached only after the refresh completes with the cache override still in place; the
            // using statement disposes the override after the awaited call returns.
            return new EmptyResult();
        }
        
        /// <summary>
        /// Returns the state of XML compression for the currently connected database.
        /// </summary>
        /// <returns>The XML compression state.</returns>
        public JsonNetResult<XmlCompressionStatus> IsXmlCompressionOn()
        {
            // Only reports the state for the connected database without changing anything.
            var status = _historyXmlCompressor.IsOnForConnectedDatabase();
            return JsonNetResult.Create(status);
        }
        
        /// <summary>
        /// Turns on XML compression for the currently connected database if it is not on for the its resource history.
        /// </summary>
        /// <returns>The XML compression state after the operation.</returns>
        public JsonNetResult<XmlCompressionStatus> TurnOnXmlCompression()
        {
            // Returns the state after the attempt, so the client can tell whether compression is
            // now on.
            var status = _historyXmlCompressor.TurnOnForConnectedDatabase();
            return JsonNetResult.Create(status);
        }
        
        /// <summary>
        /// Recreates the resource history. Use when something went wrong during the enabling of the xml compression.
        /// </summary>
        /// <returns>Whether recreating the resource history was successful.</returns>
        public bool RecreateResourceHistory() => _resourceHistoryCreator.Recreate();
        

        /// <summary>
        /// Push all the current user details to the _UsersMirror table.
        /// </summary>
        public void PushAllUserDetails()
        {
            // Starts UserDetailsSender through the background runner with its config; how and when
            // it runs is up to the runner.
            _backgroundRunner.Run<UserDetailsSender, UserEmailPusherConfig>(new UserEmailPusherConfig(true, null, CancellationToken.None));
        }

        /// <summary>
        /// Extend storage limit grace period
        /// </summary>
        public void ExtendStorageLimitPeriod()
        {
            // The ?? keeps any start time that already exists, so repeated calls do not restart
            // the extension period. Only the first call, when the start is null, records the
            // current UTC time.
            var licenseInfo = _licenseStore.GetLicenseInfo();
            licenseInfo.BreachingExtensionPeriodStarted = licenseInfo.BreachingExtensionPeriodStarted ?? _clock.UtcNow;
            _licenseStore.UpdateLicenseInfo(licenseInfo);
        }
        
        /// <summary>
        /// Get storage usage
        /// </summary>
        public JsonNetResult<StorageUsage> GetStorageUsage()
        {
            // A missing licensed total is reported as 0, while the consumed total is read through
            // .Value without a fallback. The breach counts, limits and the flag for an
            // already-used extension are copied unchanged.
            return JsonNetResult.Create(new StorageUsage(_allModelsLimitInfoManager.TotalConsumedKb.Value, _allModelsLimitInfoManager.TotalLicensedKb?.Value ?? 0, _allModelsLimitInfoManager.BreachingProcessesCount, _allModelsLimitInfoManager.BreachingProcessesLimit, _allModelsLimitInfoManager.BreachingDaysCount, _allModelsLimitInfoManager.BreachingDaysLimit, _allModelsLimitInfoManager.BreachingDaysExtensionPeriodUsed));
        }
    }
}
