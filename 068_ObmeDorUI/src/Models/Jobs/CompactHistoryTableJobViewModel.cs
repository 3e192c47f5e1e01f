/*
 * Builds a one-child job tree for compacting a history table. The root node takes its state from
 * the job and yields a single leaf view model for the same job. The leaf supplies the compaction
 * period as its caption argument and reports the warehouse exception, if any.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class CompactHistoryTableJobRootViewModel :
        JobViewModelTreeNode, IJobViewModelTreeRootNode
    {
        private ICompactHistoryTableJob _job;
        private ITimeFormatter _timeFormatter;

        public CompactHistoryTableJobRootViewModel(ICompactHistoryTableJob job, ITimeFormatter timeFormatter)
            : base(new JobStateProvider(job))
        {
            _job = job;
            _timeFormatter = timeFormatter;
        }

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // Root and leaf wrap the same job instance, so both reflect the progress of one
                // job.
                yield return new CompactHistoryTableJobViewModel(_job, _timeFormatter);
            }
        }
    }

    public class CompactHistoryTableJobViewModel : JobViewModel
    {
        private ICompactHistoryTableJob _job;

        public CompactHistoryTableJobViewModel(ICompactHistoryTableJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _job = job;
        }

        public override Enum Code
        {
            get
            {
                return HistoryTableJobCode.CompactHistory;
            }
        }

        public override string Id
        {
            get
            {
                return GetType().ToString();
            }
        }

        public override IStringFormatArguments CaptionArguments
        {
            get
            {
                // The caption argument is the period's string form lower-cased with the current
                // culture, so a period whose ToString gives Monthly becomes monthly.
                return new StringFormatArguments(_job.Period.ToString().ToLower());
            }
        }

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                if (_job.WarehouseException != null) {
                    yield return new JobExceptionViewModel
                        (_job.WarehouseException, GetType().ToString());
                }
            }
        }
    }
}
