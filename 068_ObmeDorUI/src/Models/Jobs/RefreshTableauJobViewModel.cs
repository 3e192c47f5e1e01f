/*
 * Presents the overall Tableau refresh job with one child node per datasource refresh job; the
 * children are built fresh on each ChildJobs read and sorted by OrderJobNodes. The Id is only the
 * type name, and the time formatter is kept so that each child view model gets the same one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class RefreshTableauJobViewModel : JobViewModel
    {
        private readonly IRefreshTableauJob _refreshJob;
        private readonly ITimeFormatter _timeFormatter;

        public RefreshTableauJobViewModel(IRefreshTableauJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _timeFormatter = timeFormatter;
            _refreshJob = job;
        }

        public override Enum Code => ProcessModelJobCode.RefreshTableauDatasources;
        public override string Id => GetType().ToString();

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs =>
            _refreshJob
                .RefreshTableauDatasourceJobs
                .Select(j => new RefreshTableauDatasourceJobViewModel(j, _timeFormatter))
                .OrderJobNodes();
    }
}
