/*
 * Wraps a pipeline-generation job as a progress task that carries a dispatch id and can build its
 * own view model. The constructor keeps the time formatter, the validation message provider and
 * the dispatch id, while the base class holds the job. CreateViewModel hands all three to a new
 * view model each time it is called.
 */
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Models.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Helper {
    internal class CreatePipelinesProgressTask
        : JobProgressTask<IGeneratePipelinesFromDataSourceJob>
    {
        private ITimeFormatter _timeFormatter;
        private IValidationMessageProvider _validationMessageProvider;
        private string _dispatchId;

        public CreatePipelinesProgressTask(
                IGeneratePipelinesFromDataSourceJob job,
                ITimeFormatter timeFormatter,
                IValidationMessageProvider validationMessageProvider,
                string dispatchId) : base(job)
        {
            _timeFormatter = timeFormatter;
            _validationMessageProvider = validationMessageProvider;
            _dispatchId = dispatchId;
        }

        public override string DispatchId => _dispatchId;

        /// <summary>
        /// A new view model is built on every call, so repeated calls do not share one instance.
        /// </summary>
        public override IJobViewModelTreeRootNode CreateViewModel()
        {
            return new GeneratePipelinesFromDataSourceJobViewModel(Job, 
                _timeFormatter, _validationMessageProvider);
        }
    }
}
