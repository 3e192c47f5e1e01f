using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    /// <summary>
    /// Root of the clear-history tree, with the drop job as its only child (written from its caller, the clear
    /// history command's progress task; shaped as its truncate and compact siblings).
    /// </summary>
    public class ClearHistoryTableJobRootViewModel : JobViewModelTreeNode, IJobViewModelTreeRootNode
    {
        private readonly IDropHistoryTableJob _job;
        private readonly ITimeFormatter _timeFormatter;

        public ClearHistoryTableJobRootViewModel(IDropHistoryTableJob job, ITimeFormatter timeFormatter)
            : base(new JobStateProvider(job))
        {
            _job = job;
            _timeFormatter = timeFormatter;
        }

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                yield return new ClearHistoryTableJobViewModel(_job, _timeFormatter);
            }
        }
    }
}
