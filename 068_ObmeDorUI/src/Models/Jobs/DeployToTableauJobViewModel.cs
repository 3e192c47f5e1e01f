/*
 * Builds the parent node for a deployment run. Its children are one view model per datasource job
 * and one per workbook job, concatenated and then reordered by OrderJobNodes. The time formatter
 * is kept in a field so that every child gets the same one.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class DeployToTableauJobViewModel : JobViewModel
    {
        private readonly IDeployToTableauJob job;

        public DeployToTableauJobViewModel(IDeployToTableauJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _timeFormatter = timeFormatter;
            this.job = job;
        }
        readonly ITimeFormatter _timeFormatter;

        public override System.Enum Code => ProcessModelJobCode.DeployToTableau;
        /// <summary>
        /// The Id carries no job data, so every instance of this view model has the same Id.
        /// </summary>
        public override string Id => GetType().ToString();

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs => Enumerable
            .Concat<IJobViewModelTreeNode>(
                job.DeployDatasourceToTableauJobs.Select(job => new DeployDatasourceToTableauJobViewModel(job, _timeFormatter)),
                job.DeployWorkbookToTableauJobs.Select(job => new DeployWorkbookToTableauJobViewModel(job, _timeFormatter))
            )
            .OrderJobNodes();
    }
}
