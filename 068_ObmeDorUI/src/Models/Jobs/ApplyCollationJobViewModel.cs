/*
 * Builds the root node of the job tree for a collation job. The node takes its state from the job
 * through a JobStateProvider. Its children are view models for the job's two sub-jobs: dropping
 * the warehouse, then initializing it. The time formatter and the script view model factory are
 * stored only so they can be passed on to those children.
 */
using System.Collections.Generic;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Models.Jobs.ModelCreation;
using ObmeDor.UI.Models.Jobs.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class ApplyCollationJobViewModel : JobViewModelTreeNode, IJobViewModelTreeRootNode
    {
        private ApplyCollationJob _job;
        private ITimeFormatter _timeFormatter;
        private IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;

        public ApplyCollationJobViewModel(ApplyCollationJob job, ITimeFormatter timeFormatter, IProcessScriptJobViewModelFactory processScriptJobViewModelFactory)
            : base(new JobStateProvider(job))
        {
            _job = job;
            _timeFormatter = timeFormatter;
            _processScriptJobViewModelFactory = processScriptJobViewModelFactory;
        }

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // Children are yielded lazily in this order, drop before initialize, and each
                // enumeration creates new view model instances.
                yield return new
                    DropWarehouseJobViewModel(_job.DropWarehouseJob,
                    _timeFormatter);
                yield return
                    new InitializeWarehouseJobViewModel(_job.InitializeWarehouseJob,
                        _timeFormatter, _processScriptJobViewModelFactory);
            }
        }
    }
}
