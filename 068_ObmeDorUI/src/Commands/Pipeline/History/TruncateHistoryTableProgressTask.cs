/*
 * Pairs a history-truncation job with the DispatchId of the request that started it. It builds the
 * root view model that shows the job's state, formatting times with the given formatter.
 * DispatchId is fixed at construction and cannot change afterwards.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Models.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;


namespace ObmeDor.UI.Commands.Pipeline.History
{
    public class TruncateHistoryTableProgressTask : JobProgressTask<ITruncateHistoryTableJob>
    {
        private readonly Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter _timeFormatter;

        public TruncateHistoryTableProgressTask(ITruncateHistoryTableJob job, string dispatchId, Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter timeFormatter)
            : base(job)
        {
            _timeFormatter = timeFormatter;
            DispatchId = dispatchId;
        }

        public override string DispatchId { get; }

        public override IJobViewModelTreeRootNode CreateViewModel()
        {
            return new TruncateHistoryTableJobRootViewModel(Job, _timeFormatter);
        }
    }
}
