/*
 * Presents a history-table clearing job as a leaf node that reports only the job's warehouse
 * exception.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class ClearHistoryTableJobViewModel : JobViewModel
    {
        private IDropHistoryTableJob _job;

        public ClearHistoryTableJobViewModel(IDropHistoryTableJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _job = job;
        }

        public override Enum Code
        {
            get
            {
                return HistoryTableJobCode.ClearHistory;
            }
        }

        public override string Id
        {
            get
            {
                // Id is the runtime type name, shared by all instances.
                return GetType().ToString();
            }
        }

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // The exception message is keyed by the type name, the same value as Id. With no
                // warehouse exception the sequence is empty.
                if (_job.WarehouseException != null) {
                    yield return new JobExceptionViewModel
                        (_job.WarehouseException, GetType().ToString());
                }
            }
        }
    }
}
