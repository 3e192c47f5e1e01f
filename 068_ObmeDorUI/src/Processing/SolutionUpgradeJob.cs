/*
 * Bootstraps a two-step solution upgrade. CreateChildren builds a check job and an update job that
 * share one ContentVersionIdWrapper, and BootstrappedChildren yields them check first, then
 * update. The check writes the available version into the wrapper and the update reads it, so that
 * order is required. The wrapper starts null, meaning there is nothing to update.
 */
using System.Collections.Generic;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.ModelUpdate;
using Pelvazo.Web.Core.OnlineContent;

namespace ObmeDor.UI.Processing
{
    public class SolutionUpgradeJob : BootstrappingJob
    {
        private IModelUpdater m_modelUpdater;
        private ReadOnlySolutionModelProperties m_properties;

        public SolutionUpgradeJob(IModelUpdater modelUpdater, ReadOnlySolutionModelProperties properties)
        {
            this.m_modelUpdater = modelUpdater;
            this.m_properties = properties;
        }

        public CheckForUpdatesJob CheckForUpdatesJob { get; private set; }
        public UpdateModelJob UpdateModelJob { get; private set; }
        public ContentVersionId ContentVersionId { get; set; }
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override IEnumerable<IJob> BootstrappedChildren
        {
            get
            {
                // Before CreateChildren runs, both properties are null and no children are
                // yielded.
                if (CheckForUpdatesJob != null)
                    yield return CheckForUpdatesJob;

                if (UpdateModelJob != null)
                    yield return UpdateModelJob;
            }
        }

        protected override void CreateChildren(ILogger logger)
        {
            // Each CreateChildren call makes a new wrapper, so calling it again replaces both
            // children with a fresh pair linked to each other.
            var contentVersionIdWrapper = new ContentVersionIdWrapper()
            {
                ContentVersionId = null //null by default indicates that we're already on the latest version
            };

            this.CheckForUpdatesJob = new CheckForUpdatesJob(
                this.m_modelUpdater,
                this.m_properties,
                contentVersionIdWrapper);

            this.UpdateModelJob = new UpdateModelJob(
                this.m_modelUpdater,
                this.m_properties,
                contentVersionIdWrapper);
        }
    }

    /// <summary>
    /// As a class, one instance passed to both constructors lets the value set by the check job be
    /// seen by the update job.
    /// </summary>
    public class ContentVersionIdWrapper
    {
        public ContentVersionId ContentVersionId { get; set; }
    }
}
