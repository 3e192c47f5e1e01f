/*
 * Base for view models of parallel jobs, whose children come unordered from subclasses and are put
 * in order by OrderJobNodes on every read of ChildJobs.
 */
using System.Collections.Generic;
using ObmeDor.Core.Jobs;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UICore.JobViewModels
{
    public abstract class ParallelAggregateJobViewModel : JobViewModel
    {
        protected ParallelAggregateJobViewModel(IJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
        }

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs => UnorderedChildJobs.OrderJobNodes();

        protected abstract IEnumerable<IJobViewModelTreeNode> UnorderedChildJobs { get; }
    }
}
