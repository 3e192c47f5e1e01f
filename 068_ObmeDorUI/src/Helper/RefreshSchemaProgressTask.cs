/*
 * Wraps a schema refresh job as a progress task with a dispatch id. CreateViewModel builds a new
 * refresh-schema view model from the job held by the base class and the stored time formatter each
 * time it is called.
 */
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Models.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Helper {
    public class RefreshSchemaProgressTask
        : JobProgressTask<RefreshSchemaJob>
    {
        private ITimeFormatter _timeFormatter;
        private string _dispatchId;

        public RefreshSchemaProgressTask(RefreshSchemaJob job, ITimeFormatter timeFormatter, string dispatchId) : base(job)
        {
            _timeFormatter = timeFormatter;
            _dispatchId = dispatchId;
        }

        public override string DispatchId => _dispatchId;

        public override IJobViewModelTreeRootNode CreateViewModel()
        {
            return new RefreshSchemaJobViewModel(
                    Job, _timeFormatter);
        }
    }
}
