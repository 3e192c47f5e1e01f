/*
 * Exposes tenant maintenance scheduling to the web client. The enums and Tenant define the JSON
 * shape that is exchanged. Each action calls IMaintenanceSchedulingService with
 * CancellationToken.None and wraps the returned Tenant through JsonNetResult.CreateForTypeScript.
 * Every action that accepts a Tenant first overwrites its Id with the tenant id captured at
 * construction.
 */
using System;
using System.Web.Mvc;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Model;
using GarmeFen.Portal.Helpers.UpgradeService;
using Pelvazo.Threading.Tasks;
using Pelvazo.Localization;
using GarmeFen.Portal.Controls.Settings;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Controllers
{
    [LocalizableEnum(typeof(SettingsText))]
    [TypeScriptEnum("Pelvazo")]
    public enum ReleaseChannelId
    {
        Default,
        Manual
    }

    /// <summary>
    /// The service converts these members to and from stored strings by name (ToString and
    /// Enum.Parse), so renaming a member changes the value that is stored and read.
    /// </summary>
    [LocalizableEnum(typeof(SettingsText))]
    [TypeScriptEnum("Pelvazo")]
    public enum UpdateDay
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday
    }

    [UsedInTypeScript]
    public class Tenant
    {
        public string Id { get; set; }
        public ReleaseChannelId ReleaseChannel { get; set; }
        public UpdateDay ReleaseDay { get; set; }
        /// <summary>
        /// Reads fill this with a full formatted date-time string. Updates keep only its time part,
        /// reformatted as HH:mm.
        /// </summary>
        public string ReleaseTime { get; set; }
        /// <summary>
        /// Holds a wall-clock time in the tenant's zone, not UTC. It is null when the service
        /// reports no scheduled release.
        /// </summary>
        public DateTime? NextScheduledRelease { get; set; }
        /// <summary>
        /// Holds the release limit in the tenant's zone, or DateTime.MaxValue when no limit exists.
        /// </summary>
        public DateTime MaximumScheduledTime { get; set; }
        public string LastRelease { get; set; }
        public string LastReleaseTimeZone { get; set; }
        public string TimeZone { get; set; }
        public bool? NextScheduledReleaseManuallyTriggered { get; set; }
    }

    [TypeScriptService]
    public class MaintenanceSchedulerController : Controller
    {
        private readonly IMaintenanceSchedulingService _maintenanceSchedulingService;

        /// <summary>
        /// Holds the tenant id for this request. Actions use it in place of any Id the client
        /// sends.
        /// </summary>
        private readonly string _tenantId;

        public MaintenanceSchedulerController(TenantId tenantId, IMaintenanceSchedulingService maintenanceSchedulingService)
        {
            _maintenanceSchedulingService = maintenanceSchedulingService;
            _tenantId = tenantId.Value;
        }

        public Task<JsonNetResult<Tenant>> GetTenantSettings()
        {
            return _maintenanceSchedulingService.GetTenant(_tenantId, CancellationToken.None).Select(JsonNetResult.CreateForTypeScript);
        }

        /// <summary>
        /// This action reads its body with FromJsonNetBody. The two actions below bind Tenant
        /// without that attribute.
        /// </summary>
        public Task<JsonNetResult<Tenant>> SetNewTenantPreferences([FromJsonNetBody] Tenant updatedTenant)
        {
            updatedTenant.Id = _tenantId;
            return _maintenanceSchedulingService.UpdateTenant(updatedTenant, CancellationToken.None)
                .Select(JsonNetResult.CreateForTypeScript);
        }

        public Task<JsonNetResult<Tenant>> RescheduleTenantUpgrade(Tenant updatedTenant)
        {
            updatedTenant.Id = _tenantId;
            return _maintenanceSchedulingService.RescheduleTenantUpgrade(updatedTenant, CancellationToken.None)
                .Select(JsonNetResult.CreateForTypeScript);
        }

        public Task<JsonNetResult<Tenant>> UpgradeTenantNow(Tenant updatedTenant)
        {
            updatedTenant.Id = _tenantId;
            return _maintenanceSchedulingService.UpgradeTenantNow(updatedTenant, CancellationToken.None)
                .Select(JsonNetResult.CreateForTypeScript);
        }
    }
}
