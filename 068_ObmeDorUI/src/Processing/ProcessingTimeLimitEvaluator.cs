/*
 * Classifies a processing run against the licensed processing hours as unrestricted, not
 * exceeding, warning or blocked, using the summed recorded processing time of every published
 * model. The checks are ordered. Disabled feature switches, an unrestricted trigger type or a
 * license without hours return unrestricted before any processing time is loaded. A total within
 * the limit is not exceeding. An overrun becomes a warning while enforcement is off or the grace
 * period is current, and blocked otherwise.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Licensing.LicenseProvider;
using ObmeDor.UI.DataLimits;
using ObmeDor.UI.DataLimits.ProcessingTimeLimits;
using Pelvazo.Time;
using IModelProcessingTimeProvider = ObmeDor.UI.DataLimits.ProcessingTimeLimits.IModelProcessingTimeProvider;

namespace ObmeDor.UI.Processing
{
    [SingleInstance(As = new[] { typeof(IProcessingTimeLimitEvaluator) })]
    public class ProcessingTimeLimitEvaluator : IProcessingTimeLimitEvaluator
    {
        private readonly ILicenseStore licenseStore;
        private readonly IModelProcessingTimeProvider modelProcessingTimeProvider;
        private readonly IAllPublishedModelResourceProvider allPublishedModelResourceProvider;
        private readonly IClock clock;

        public ProcessingTimeLimitEvaluator(ILicenseStore licenseStore, IModelProcessingTimeProvider modelProcessingTimeProvider, IAllPublishedModelResourceProvider allPublishedModelResourceProvider, IClock clock)
        {
            this.licenseStore = licenseStore;
            this.modelProcessingTimeProvider = modelProcessingTimeProvider;
            this.allPublishedModelResourceProvider = allPublishedModelResourceProvider;
            this.clock = clock;
        }

        public IProcessingTimeLimitEvaluation EvaluateProcessingTime(TriggerType triggerType)
        {
            int? licensedHours = licenseStore.GetLicense().ProcessingTimeHours;

            // The NotNullWhen attribute on the helper lets the later licensedHours.Value uses pass
            // nullable analysis, because a true result implies the hours are present.
            if (!ShouldLimitProcessing(triggerType, licensedHours))
            {
                return new UnrestrictedProcessingTimeEvaluation();
            }

            ModelProcessingTimeDetails[] processingTimeForModelsThisMonth = GetModelProcessingTimeDetails();

            ProcessingTimeGracePeriod gracePeriod = GetProcessingTimeGracePeriod(licenseStore);

            if (!IsExceedingProcessingTimeLimit(processingTimeForModelsThisMonth, licensedHours.Value))
            {
                return new NotExceedingProcessingTimeEvaluation();
            }

            // Example: with 10 licensed hours, 11 hours used and enforcement enabled, the result
            // is a warning while the clock is inside the grace period and blocked after it.
            if (!ModellerSwitch.ProcessingTimeLimitEnforcement.Enabled ||
                gracePeriod.IsWithinGracePeriod(clock.UtcNow))
            {
                return new WarningProcessingTimeEvaluation(processingTimeForModelsThisMonth,
                    licensedHours.Value, gracePeriod);
            }

            return new BlockedProcessingTimeEvaluation(processingTimeForModelsThisMonth, licensedHours.Value);
        }

        private static bool ShouldLimitProcessing(TriggerType triggerType,
            [NotNullWhen(returnValue: true)] int? processingTime)
        {
            return ModellerSwitch.ModelProcessingTimeTracking.Enabled &&
                   ModellerSwitch.ProcessingTimeLimitWarnings.Enabled &&
                   ModelProcessingLimitHelper.IsRestrictedProcessType(triggerType) &&
                   processingTime != null;
        }

        private ModelProcessingTimeDetails[] GetModelProcessingTimeDetails()
        {
            // Duplicate source ids collapse into one set entry before the processing time lookup.
            var modelIds = allPublishedModelResourceProvider.Get()
                .Select(m => m.SourceId)
                .ToHashSet();

            return modelProcessingTimeProvider.ModelProcessingTimeDetails(modelIds);
        }

        private static ProcessingTimeGracePeriod GetProcessingTimeGracePeriod(
            ILicenseStore licenseStore)
        {
            System.DateTime? gracePeriodStart = licenseStore.GetLicenseInfo()
                .ProcessingTimeGracePeriodStart;

            // Without a recorded start the default grace period is used; otherwise the grace
            // window runs from the recorded start for the model-limits day count.
            return gracePeriodStart == null ?
                ProcessingTimeGracePeriod.Default :
                new ProcessingTimeGracePeriod(Core.DomainModel.Validation.Model.ModelLimits.ProcessingTimeGracePeriodDaysLimit, gracePeriodStart);
        }

        private static bool IsExceedingProcessingTimeLimit(
            ModelProcessingTimeDetails[] modelProcessingTimeDetails, int licensedHours)
        {
            System.TimeSpan licensedProcessingTime = System.TimeSpan.FromHours(licensedHours);
            // The comparison is strictly greater, so usage exactly equal to the license (10 hours
            // against 10 licensed hours) is not exceeding. An empty model list sums to zero.
            return modelProcessingTimeDetails.Sum(details => details.TotalProcessingTime) > licensedProcessingTime;
        }
    }
}
