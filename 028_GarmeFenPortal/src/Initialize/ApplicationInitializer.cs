using System;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Settings.New;
using Pelvazo.Threading;
using Pelvazo.Web.Core;
using Serilog;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The portal's start, written from its callers: with a configured, online database whose
    /// stored product version this build can take, it upgrades the database schema (IPersistenceUpgrader),
    /// then the application (TimedApplicationUpgrader over IApplicationUpgrader: settings, system upgraders,
    /// contents, resources), stores this build's version, database version and marketing version and moves <see cref="AppStartupStatus"/> through
    /// Uninitialized → PersistenceUpgrading → PersistenceUpgraded → Complete, in the background while
    /// the start page shows (it shows the application upgrade's progress once the schema is upgraded).
    /// With no database it does nothing: the status stays Uninitialized and DatabaseInitializationMiddleware
    /// sends requests to the database setup. A new database configuration resets the status
    /// (AppStartupStatus is a database-configured observer), so the next request initializes again.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IApplicationInitializer) })]
    public class ApplicationInitializer : IApplicationInitializer
    {
        private readonly AppStartupStatus _status;
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
        private readonly IAppDatabaseOnlineStatus _onlineStatus;
        private readonly DatabaseProductVersion _databaseProductVersion;
        private readonly DatabaseVersion _databaseVersion;
        private readonly MarketingVersion _marketingVersion;
        private readonly IProductInformation _productInformation;
        private readonly IPersistenceUpgrader _persistenceUpgrader;
        private readonly IForegroundRunner _foregroundRunner;
        private readonly ISystemSettingsStore _systemSettings;
        private readonly ExternalUrl _externalUrl;
        private readonly ILogger _logger;
        private readonly object _lock = new object();
        private bool _running;

        public ApplicationInitializer(AppStartupStatus status,
                                      IDatabaseConfigurationStore databaseConfigurationStore,
                                      IAppDatabaseOnlineStatus onlineStatus,
                                      DatabaseProductVersion databaseProductVersion,
                                      DatabaseVersion databaseVersion,
                                      MarketingVersion marketingVersion,
                                      IProductInformation productInformation,
                                      IPersistenceUpgrader persistenceUpgrader,
                                      IForegroundRunner foregroundRunner,
                                      ISystemSettingsStore systemSettings,
                                      ExternalUrl externalUrl,
                                      ILogger logger)
        {
            _status = status;
            _databaseConfigurationStore = databaseConfigurationStore;
            _onlineStatus = onlineStatus;
            _databaseProductVersion = databaseProductVersion;
            _databaseVersion = databaseVersion;
            _marketingVersion = marketingVersion;
            _productInformation = productInformation;
            _persistenceUpgrader = persistenceUpgrader;
            _foregroundRunner = foregroundRunner;
            _systemSettings = systemSettings;
            _externalUrl = externalUrl;
            _logger = logger;
        }

        public bool IsInitialized => _status.Status == InitializationStatus.Complete;

        public bool ApplicationRequiresUpgrade => StoredVersion() is { } stored && stored > _productInformation.BuildVersionNumber;

        public bool DatabaseIsTooOld => StoredVersion() is { } stored && stored < _productInformation.MinimumSupportedVersion;

        /// <summary>
        /// A database this build can upgrade whose stored version isn't this build's; a database
        /// with no version stored yet (just created) needs its first upgrade too.
        /// </summary>
        public bool DatabaseRequiresUpgrade =>
            IsDatabaseAvailable
            && !ApplicationRequiresUpgrade
            && !DatabaseIsTooOld
            && StoredVersion() != _productInformation.BuildVersionNumber;

        private bool IsDatabaseAvailable => _databaseConfigurationStore.DatabaseConfiguration != null && _onlineStatus.IsOnline;

        private Version? StoredVersion() =>
            IsDatabaseAvailable && Version.TryParse(_databaseProductVersion.Value, out var version) ? version : null;

        public InitializationResult InitializeIfRequired(bool initializing)
        {
            lock (_lock)
            {
                if (_running || IsInitialized || !IsDatabaseAvailable)
                    return InitializationResult.NoInitializationRequired;
                if (ApplicationRequiresUpgrade)
                    return InitializationResult.ApplicationRequiresUpgrade;
                if (DatabaseIsTooOld)
                    return InitializationResult.DatabaseIsTooOld;
                bool upgrade = DatabaseRequiresUpgrade;
                if (upgrade && !initializing)
                    return InitializationResult.ConfirmationRequired;

                _running = true;
                Task.Run(() => Initialize(upgrade));
                return InitializationResult.InitializationStarted;
            }
        }

        private void Initialize(bool upgrade)
        {
            try
            {
                if (upgrade)
                {
                    _status.Status = InitializationStatus.PersistenceUpgrading;
                    _logger.Information("Upgrading the database from {DatabaseVersion} to {BuildVersion}", _databaseProductVersion.Value, _productInformation.BuildVersionNumber);
                    _persistenceUpgrader.Upgrade();
                }
                _status.Status = InitializationStatus.PersistenceUpgraded;
                if (upgrade)
                {
                    // The application upgrade logs the stored versions as its start, so this build's are stored after it.
                    UpgradeApplication();
                    _systemSettings.ChangeSettings(w =>
                    {
                        w.Set(_databaseProductVersion, _productInformation.BuildVersionNumber.ToString());
                        w.Set(_databaseVersion, _productInformation.DatabaseVersion);
                        w.Set(_marketingVersion, _productInformation.MarketingVersion);
                    });
                }
                _status.Status = InitializationStatus.Complete;
            }
            catch (Exception e)
            {
                // Back to the start: the next request tries again.
                _logger.Fatal(e, "Application initialization failed");
                _status.Status = InitializationStatus.Uninitialized;
            }
            finally
            {
                lock (_lock)
                    _running = false;
            }
        }

        /// <summary>
        /// Runs the application upgrade in its own scope and waits for it; it reports a failure through its callback
        /// (and the runner only logs one it can't start), so no result or a failed one stops the start here.
        /// </summary>
        private void UpgradeApplication()
        {
            InitializationInfo? result = null;
            _foregroundRunner.Run<TimedApplicationUpgrader, Action<InitializationInfo>>(info => result = info).Wait();
            if (result == null || result.Exception != null)
                throw new InvalidOperationException("The application upgrade did not complete", result?.Exception);
        }

        public void EnsureExternalUrlInitialized(IRequest request)
        {
            if (IsInitialized && string.IsNullOrEmpty(_externalUrl.Value))
                _systemSettings.ChangeSettings(w => w.Set(_externalUrl, request.BaseUrl()));
        }
    }
}
