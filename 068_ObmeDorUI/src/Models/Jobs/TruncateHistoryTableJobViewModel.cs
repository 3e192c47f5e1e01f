/*
 * Builds a one-child job tree for deleting history from a history table. The root node takes its
 * state from the job and yields a single leaf for the same job. That leaf supplies the deletion
 * start date as its caption argument and reports the warehouse exception if there is one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class TruncateHistoryTableJobRootViewModel :
        JobViewModelTreeNode, IJobViewModelTreeRootNode
    {
        private ITruncateHistoryTableJob _job;
        private ITimeFormatter _timeFormatter;

        public TruncateHistoryTableJobRootViewModel(ITruncateHistoryTableJob job, ITimeFormatter timeFormatter)
            : base(new JobStateProvider(job))
        {
            _job = job;
            _timeFormatter = timeFormatter;
        }

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                yield return new TruncateHistoryTableJobViewModel(_job, _timeFormatter);
            }
        }
    }

    public class TruncateHistoryTableJobViewModel : JobViewModel
    {
        private ITruncateHistoryTableJob _job;

        public TruncateHistoryTableJobViewModel(ITruncateHistoryTableJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _job = job;
        }

        public override Enum Code
        {
            get
            {
                return HistoryTableJobCode.DeleteHistory;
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
                // The start date uses the short date pattern "d" of the current culture, so the
                // caption changes with the user's locale, for example month/day/year under en-US.
                return new StringFormatArguments(_job.DeleteStartDate.ToString("d", CultureInfo.CurrentCulture));
            }
        }

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // The message Id is the type name, equal to Id; when there is no exception the
                // sequence is empty.
                if (_job.WarehouseException != null) {
                    yield return new JobExceptionViewModel
                        (_job.WarehouseException, GetType().ToString());
                }
            }
        }
    }
}
