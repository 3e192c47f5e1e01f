/*
 * Pairs a drop-history-table job with the DispatchId of the request that started it. It builds a
 * ClearHistoryTableJobRootViewModel that shows the job's state, formatting times with the given
 * formatter. DispatchId is fixed at construction and cannot change afterwards.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Models.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;


namespace ObmeDor.UI.Commands.Pipeline.History
{
    public class WarehouseClearHistoryTableProgressTask : JobProgressTask<IDropHistoryTableJob>
    {
        private readonly Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter _timeFormatter;

        public WarehouseClearHistoryTableProgressTask(IDropHistoryTableJob job, string dispatchId, Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter timeFormatter)
            : base(job)
        {
            _timeFormatter = timeFormatter;
            DispatchId = dispatchId;
        }

        public override string DispatchId { get; }

        public override IJobViewModelTreeRootNode CreateViewModel()
        {
            return new ClearHistoryTableJobRootViewModel(Job, _timeFormatter);
        }
    }
}
