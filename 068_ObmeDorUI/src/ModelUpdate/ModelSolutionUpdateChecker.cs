/*
 * Runs a weekly-scheduled background check that, for every organization, resolves an
 * IOrganizationModelUpdater in a per-organization Autofac scope and lets it update or announce
 * newer solution versions of read-only models. The schedule uses the tenant's release day, time
 * and time zone when the tenant upgrade service returns a tenant for a cloud install. Otherwise it
 * uses the configured fallback day and time. The repeat interval comes from a debug override
 * setting when that is positive, otherwise from the configured check interval in minutes.
 */
using Autofac.AttributeExtensions;
using Serilog;
using System;
using System.Threading.Tasks;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Core;
using Pelvazo.DependencyInjection;
using Pelvazo.Text;
using Pelvazo.UpgradeService.V3.Models;
using System.Threading;
using GarmeFen.Core.Backup;
using GarmeFen.Core.BackgroundTasks;
using NodaTime;
using GarmeFen.Core.Security;
using GarmeFen.Core.Persistence;
using System.Linq;
using ObmeDor.Ssas.Common;

namespace ObmeDor.UI.ModelUpdate
{
    /// <summary>
    /// Debug-only integer setting holding a check interval in minutes; the default of 0 makes the
    /// checker use the configured interval, and the minimum of 0 rules out negative values.
    /// </summary>
    [SingleInstance]
    public class ModelUpgradeIntervalOverrideSetting : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public ModelUpgradeIntervalOverrideSetting(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key => "ModelUpgradeIntervalOverrideSetting";

        public string Category => CoreSettingsText.cPublishing;

        public string Caption => CoreSettingsText.pAutoSolutionUpgradeCheckOverrideMinutes;

        public string Description => CoreSettingsText.pAutoSolutionUpgradeCheckOverrideMinutes_Desc;

        protected override int DefaultValue => 0;

        public override int Minimum => 0;

        public override bool IsDebugSetting => true;
    }

    /// <summary>
    /// Registered as one shared instance under both its own type and IRepeatedTask, so both kinds
    /// of resolution get the same object.
    /// </summary>
    [SingleInstance(As = new []{typeof(ModelSolutionUpdateChecker), typeof(Pelvazo.Threading.IRepeatedTask)})]
    public class ModelSolutionUpdateChecker : WeeklyRepeatedTask
    {
        private readonly IContainer globalContainer;
        private readonly IPersistenceManager persistenceManager;
        private readonly UpdateReadOnlySolutions updateReadOnlySolutions;
        private readonly TenantId tenantId;
        private readonly Pelvazo.UpgradeService.V3.ITenants tenantUpgradeService;
        private readonly IIsInCloudSetting isInCloud;
        private readonly ModelUpgradeIntervalOverrideSetting modelUpgradeIntervalOverrideSetting;
        private readonly ILogger _logger;

        public ModelSolutionUpdateChecker(IContainer globalContainer, IPersistenceManager persistenceManager,
            UpdateReadOnlySolutions updateReadOnlySolutions, TenantId id, Pelvazo.UpgradeService.V3.ITenants tenantUpgradeService,
            IClock clock, IIsInCloudSetting isInCloud,
            ModelUpgradeIntervalOverrideSetting modelUpgradeIntervalOverrideSetting, 
            ITenantTimeZone tenantTimeZone,
            ILogger logger)
        :base(clock, logger, tenantTimeZone)
        {
            this.globalContainer = globalContainer;
            this.persistenceManager = persistenceManager;
            this.updateReadOnlySolutions = updateReadOnlySolutions;
            tenantId = id;
            this.tenantUpgradeService = tenantUpgradeService;
            this.isInCloud = isInCloud;
            this.modelUpgradeIntervalOverrideSetting = modelUpgradeIntervalOverrideSetting;
            this._logger = logger;
        }

        // Each scheduled run delegates to the public check, which other code can also call
        // directly.
        protected override Task InnerRun(CancellationToken cancellationToken)
        {
            return CheckForModelUpdates(cancellationToken);
        }

        public async Task CheckForModelUpdates(CancellationToken cancellationToken)
        {
            // When this switch is on, the run does nothing at all: no organization is visited and
            // nothing is logged.
            if (ModellerSwitch.SolutionUpgradeOnScheduledModelProcess.Enabled)
            {
                // The new OrganizationModelUpdater process will check for solution upgrades when models are processed
                return;
            }

            _logger.Information("Checking for model solution updates");

            // Starts one check per organization and awaits them together, so organizations are
            // processed concurrently; a failure in one surfaces only once all the checks have
            // finished.
            await Task.WhenAll(persistenceManager.AllOrganizations
                    .Select(o => CheckForModelUpdates(o, cancellationToken)));
        }


        private async Task CheckForModelUpdates(Organization organization, CancellationToken cancellationToken)
        {
            // The current-organization override, system user context and child scope are entered
            // in that order and disposed in reverse, so the updater resolved inside sees this
            // organization and the system user.
            using (Organization.OverrideCurrent(organization))
            using (new SystemUserContext())
                using (var orgScope = globalContainer.BeginLifetimeScope(builder => CreateOrgScope(builder, organization)))
                {
                    var updater = orgScope.Resolve<IOrganizationModelUpdater>();
                    // Cancellation is checked once, after resolution and before the update starts;
                    // the running update is not given the token.
                    cancellationToken.ThrowIfCancellationRequested();
                    await updater.UpdateOrganizationModels(organization);
                }
        }

        // Registers the organization and the system user in the child scope only, so services
        // resolved there bind to this organization without changing the global container.
        private static void CreateOrgScope(ContainerBuilder builder, Organization organization)
        {
            builder.RegisterInstance(new SpecifiedOrganizationSource(organization)).As<IOrganizationSource>();
            builder.RegisterInstance(InternalUsers.SystemUser).As<User>();
        }

        protected override async Task<WeeklySchedule> GetSchedule(CancellationToken cancellationToken)
        {
            var schedule = new WeeklySchedule
            {
                Day = updateReadOnlySolutions.Value.FallbackDay,
                Time = updateReadOnlySolutions.Value.FallbackTime
            };

            var upgradeTenant = await GetUpgradeTenant(cancellationToken).ConfigureAwait(false);

            // A tenant returned by the service replaces the whole fallback schedule, including the
            // time zone; a null tenant keeps the fallback day and time.
            return upgradeTenant == null
                ? schedule
                : new WeeklySchedule((string) upgradeTenant.ReleaseDay, upgradeTenant.ReleaseTime,
                    upgradeTenant.TimeZone);
        }

        // Returns null, which means the fallback schedule is used, when the install is not in the
        // cloud, when the tenant id is null or empty, or when the lookup throws; because the catch
        // takes any exception, a cancelled lookup also ends in null.
        private async Task<TenantInfo> GetUpgradeTenant(CancellationToken cancellationToken)
        {
            if (!isInCloud.Value)
            {
                return null;
            }

            var id = tenantId.Value;

            if (id.IsNullOrEmpty())
            {
                return null;
            }

            try
            {
                return await tenantUpgradeService.GetAsync(id, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _logger.Information(e, "No upgrade tenant found for {tenantId}.", tenantId);
                return null;
            }
        }

        // Example: an override setting of 15 gives a 15-minute interval; with 0 the interval is
        // CheckIntervalMinutes from the read-only solution settings.
        public override TimeSpan Interval
        {
            get
            {
                if (CheckIntervalOverride > TimeSpan.Zero)
                {
                    return CheckIntervalOverride;
                }

                return TimeSpan.FromMinutes(updateReadOnlySolutions.Value.CheckIntervalMinutes);
            }
        }

        private TimeSpan CheckIntervalOverride => TimeSpan.FromMinutes(modelUpgradeIntervalOverrideSetting.Value);
    }
}
