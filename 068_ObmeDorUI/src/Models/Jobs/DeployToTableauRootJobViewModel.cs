/*
 * Wraps a deployment job as the root of a job tree. State comes from a JobStateProvider over the
 * job. The single child is a DeployToTableauJobViewModel for the same job, created anew each time
 * ChildJobs is enumerated.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class DeployToTableauRootJobViewModel : JobViewModelTreeNode, IJobViewModelTreeRootNode
    {
        private readonly IDeployToTableauJob job;
        private readonly ITimeFormatter timeFormatter;

        public DeployToTableauRootJobViewModel(IDeployToTableauJob job, ITimeFormatter timeFormatter)
            : base(new JobStateProvider(job))
        {
            this.job = job;
            this.timeFormatter = timeFormatter;
        }

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                yield return new DeployToTableauJobViewModel(job, timeFormatter);
            }
        }
    }
}
