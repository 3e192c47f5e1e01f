/*
 * Wraps the reporting-calculations sync job as a tree root. Its state comes from the job, and its
 * single child is the deployment view model built from the same job and time formatter.
 */
using System.Collections.Generic;
using ObmeDor.Core.Cube;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class DeployReportingCalculationsRootJobViewModel : JobViewModelTreeNode, IJobViewModelTreeRootNode
    {
        private ISyncReportingCalculationsJob _syncReportingCalculationsJob;
        private ITimeFormatter _timeFormatter;

        public DeployReportingCalculationsRootJobViewModel(ISyncReportingCalculationsJob job, ITimeFormatter timeFormatter)
            : base(new JobStateProvider(job))
        {
            _syncReportingCalculationsJob = job;
            _timeFormatter = timeFormatter;
        }

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // A new child is built on each enumeration.
                yield return new DeployReportingCalculationsJobViewModel
                    (_syncReportingCalculationsJob, _timeFormatter);
            }
        }
    }
}
