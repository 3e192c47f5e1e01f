/*
 * Builds per-organization trackers that report resource-verification progress to the application's
 * upgrade progress tracker. The factory gives each new tracker the shared progress tracker, the
 * organization's localized name and the expected total. The tracker reports as soon as it is
 * constructed and again after every increment. Each report is the organization name, a colon, and
 * a progress message formatted from the verified count and the total.
 */
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Pages.Diagnostics;
using Pelvazo.Text;

namespace GarmeFen.Portal
{
    public class ResourceUpgradeVerificationCountTrackerFactory : IResourceUpgradeVerificationCountTrackerFactory
    {
        private readonly IApplicationUpgradeProgressTracker _applicationUpgradeProgressTracker;

        public ResourceUpgradeVerificationCountTrackerFactory(IApplicationUpgradeProgressTracker applicationUpgradeProgressTracker)
        {
            _applicationUpgradeProgressTracker = applicationUpgradeProgressTracker;
        }

        public IResourceUpgradeVerificationCountTracker CreateResourceUpgradeVerificationCountTracker(Organization organization, int numberOfResourcesToUpgrade)
        {
            return new ResourceUpgradeVerificationCountTracker(
                _applicationUpgradeProgressTracker,
                organization.LocalizedName,
                numberOfResourcesToUpgrade);
        }
    }

    public interface IResourceUpgradeVerificationCountTrackerFactory
    {
        IResourceUpgradeVerificationCountTracker CreateResourceUpgradeVerificationCountTracker(Organization organization, int numberOfResourcesToUpgrade);
    }

    public interface IResourceUpgradeVerificationCountTracker
    {
        void IncrementNumberOfResourcesVerified();
    }

    public class ResourceUpgradeVerificationCountTracker : IResourceUpgradeVerificationCountTracker
    {
        private readonly IApplicationUpgradeProgressTracker _progressTracker;
        private readonly string _organizationName;
        private readonly int _numberOfResourcesToVerify;
        /// <summary>
        /// Starts at zero and is changed only while holding the mutex.
        /// </summary>
        private int _numberOfResourcesVerified;
        private readonly object _upgradeCountMutex = new object();

        public ResourceUpgradeVerificationCountTracker(
            IApplicationUpgradeProgressTracker progressTracker,
            string organizationName,
            int numberOfResourcesToVerify)
        {
            _progressTracker = progressTracker;
            _organizationName = organizationName;
            _numberOfResourcesToVerify = numberOfResourcesToVerify;

            // Gives an initial report, with a count of 0 and the total, before any resource is
            // verified.
            UpdateUpgradeProgress();
        }

        public void IncrementNumberOfResourcesVerified()
        {
            // The lock stops concurrent increments from losing counts and pairs each update with
            // the count it just produced. With a total of 3, two calls report counts 1 and then 2.
            lock (_upgradeCountMutex)
            {
                _numberOfResourcesVerified++;
                UpdateUpgradeProgress();
            }
        }

        private void UpdateUpgradeProgress()
        {
            _progressTracker.Update($"{_organizationName}: " + DiagnosticText.Message_ResourceVerificationProgress.FormatWith(_numberOfResourcesVerified, _numberOfResourcesToVerify));
        }
    }
}
