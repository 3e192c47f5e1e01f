/*
 * Manages the processing-time grace period stored in the license info and reports processing-time
 * usage. One action starts the grace period if it has not begun yet. The other reads consumed
 * time, the grace-period length, the license limit and the grace-period start from the limit
 * manager and returns them as JSON.
 */
namespace GarmeFen.Portal.Controllers
{
    using System.Web.Mvc;
    using System.Web.SessionState;
    using GarmeFen.Core.Licensing;
    using GarmeFen.Licensing;
    using GarmeFen.Licensing.LicenseProvider;
    using Pelvazo.Web.Core.Api;
    using Pelvazo.Web.Core.Mvc;
    using Pelvazo.Web.Core.Routing;

    [PelvazoRoute(AllowPreStartup = true, AllowAnonymous = true)]
    [SystemAdministratorsOnly]
    [SessionState(SessionStateBehavior.Disabled)]
    public class ModelLimitsApiController : Controller
    {
        private readonly IAllModelsLimitInfoManager allModelsLimitInfoManager;
        private readonly ILicenseStore licenseStore;
        private readonly Pelvazo.Time.IClock clock;

        public ModelLimitsApiController(
            IAllModelsLimitInfoManager allModelsLimitInfoManager,
            ILicenseStore licenseStore,
            Pelvazo.Time.IClock clock)
        {
            this.allModelsLimitInfoManager = allModelsLimitInfoManager;
            this.licenseStore = licenseStore;
            this.clock = clock;
        }

        /// <summary>
        /// The start is set only when absent, so repeated calls keep the first start time; the
        /// license info is written back on every call.
        /// </summary>
        public void ExtendProcessingTimeGracePeriod()
        {
            var existingLicenseInfo = this.licenseStore.GetLicenseInfo();

            var licenseInfo = existingLicenseInfo;
            if (!licenseInfo.ProcessingTimeGracePeriodStart.HasValue)
            {
                licenseInfo.ProcessingTimeGracePeriodStart = this.clock.UtcNow;
            }

            this.licenseStore.UpdateLicenseInfo(existingLicenseInfo);
        }

        public JsonNetResult<ProcessingTimeUsage> GetProcessingTimeUsage()
        {
            // The cast truncates to whole milliseconds, e.g. 1500.7 ms becomes 1500.
            var consumed =
                (long)this.allModelsLimitInfoManager.TotalProcessingTimeConsumed().TotalMilliseconds;

            // The cast drops partial days, e.g. 2.9 days becomes 2.
            var gracePeriodDays =
                (int)this.allModelsLimitInfoManager.ProcessingTimeGracePeriodDaysLimit.TotalDays;

            // With no license limit this stays null rather than zero, and the nullable cast below
            // keeps it null in the result.
            var licenseLimit =
                this.allModelsLimitInfoManager.ProcessingTimeLicenseLimit?.TotalMilliseconds;
            var licenseLimitLong = (long?)licenseLimit;

            return JsonNetResult.Create(
                new ProcessingTimeUsage(
                    consumed,
                    gracePeriodDays,
                    licenseLimitLong,
                    this.allModelsLimitInfoManager.ProcessingTimeGracePeriodStart));
        }
    }
}
