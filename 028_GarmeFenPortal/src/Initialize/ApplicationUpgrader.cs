using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using Serilog;

namespace GarmeFen.Portal
{
    /// <summary>
    /// Upgrades what the database holds once its schema is upgraded, in the order its parts need
    /// (written from the collaborators' interfaces and comments; TimedApplicationUpgrader wraps it):
    /// the settings first (everything after reads them); then the system upgraders whose
    /// <see cref="ISystemUpgrader.FromDatabaseVersion"/> the stored database version has not passed, oldest
    /// first; the legacy features are turned on; the contents from the stored version and all resources
    /// (without the resource cache, so no half-upgraded resource is kept); then the external resources.
    /// The first upgrade report (if any resource was upgraded) is handed to the progress tracker and the
    /// callback. A failure marks the progress failed and is thrown on.
    /// </summary>
    public class ApplicationUpgrader : IApplicationUpgrader
    {
        private readonly IApplicationUpgradeProgressTracker _progress;
        private readonly DatabaseVersion _databaseVersion;
        private readonly ISettingsUpgrader _settingsUpgrader;
        private readonly IEnumerable<ISystemUpgrader> _systemUpgraders;
        private readonly ILegacyFeaturesUpgrader _legacyFeaturesUpgrader;
        private readonly IScopedCacheUpgraderRunner _runner;
        private readonly IEnumerable<IExternalResourcesUpgrader> _externalResourcesUpgraders;
        private readonly ILogger _logger;

        public ApplicationUpgrader(IApplicationUpgradeProgressTracker progress,
                                   DatabaseVersion databaseVersion,
                                   ISettingsUpgrader settingsUpgrader,
                                   IEnumerable<ISystemUpgrader> systemUpgraders,
                                   ILegacyFeaturesUpgrader legacyFeaturesUpgrader,
                                   IScopedCacheUpgraderRunner runner,
                                   IEnumerable<IExternalResourcesUpgrader> externalResourcesUpgraders,
                                   ILogger logger)
        {
            _progress = progress;
            _databaseVersion = databaseVersion;
            _settingsUpgrader = settingsUpgrader;
            _systemUpgraders = systemUpgraders;
            _legacyFeaturesUpgrader = legacyFeaturesUpgrader;
            _runner = runner;
            _externalResourcesUpgraders = externalResourcesUpgraders;
            _logger = logger;
        }

        public Task Run(Action<InitializationInfo> onUpgradeComplete)
        {
            try
            {
                _progress.Reset();
                int fromVersion = _databaseVersion.Value;

                _progress.Update(0, "Upgrading settings");
                _settingsUpgrader.Upgrade();

                var systemUpgraders = _systemUpgraders.Where(u => u.FromDatabaseVersion >= fromVersion)
                                                      .OrderBy(u => u.FromDatabaseVersion)
                                                      .ToArray();
                foreach (var upgrader in systemUpgraders)
                {
                    _progress.Update(10, "Upgrading system: " + upgrader.GetType().Name);
                    _logger.Information("Running system upgrader {Upgrader} (from database version {FromDatabaseVersion})", upgrader.GetType().Name, upgrader.FromDatabaseVersion);
                    upgrader.Upgrade();
                }

                _legacyFeaturesUpgrader.EnableLegacyFeatures();

                _progress.Update(20, "Upgrading contents");
                _runner.Run<IAllContentsUpgrader>(u => u.Upgrade(fromVersion), CacheType.UseCache);

                _progress.Update(30, "Upgrading resources");
                var reportIds = _runner.Run<IAllResourcesUpgrader, Guid[]>(u => u.Upgrade().ToArray(), CacheType.NoResourceCache);

                foreach (var upgrader in _externalResourcesUpgraders)
                {
                    _progress.Update(90, upgrader.Description);
                    upgrader.Upgrade();
                }

                var reportId = reportIds.FirstOrDefault();
                _progress.ApplicationReady(reportId);
                onUpgradeComplete(reportId == Guid.Empty
                                      ? InitializationInfo.NoUpgradeRequired()
                                      : InitializationInfo.UpgradeComplete(reportId));
                return Task.CompletedTask;
            }
            catch
            {
                _progress.Failed();
                throw;
            }
        }
    }
}
