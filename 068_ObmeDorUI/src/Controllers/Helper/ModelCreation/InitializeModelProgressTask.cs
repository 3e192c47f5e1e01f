/*
 * Wraps an IInitializeModelJob as a progress task that carries a dispatch id. It turns the job
 * into a view model tree, passing along the time formatter, process script view model factory and
 * validation message provider it was given.
 */
using ObmeDor.UI.Models.Jobs.ModelCreation;
using ObmeDor.UI.Models.Jobs.Processing;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public class InitializeModelProgressTask : JobProgressTask<IInitializeModelJob>
    {
        private readonly ITimeFormatter _timeFormatter;
        private readonly IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;
        private readonly IValidationMessageProvider _validationMessageProvider;

        public InitializeModelProgressTask(
            IInitializeModelJob job,
            ITimeFormatter timeFormatter,
            IProcessScriptJobViewModelFactory processScriptJobViewModelFactory,
            IValidationMessageProvider validationMessageProvider,
            string dispatchId) : base(job)
        {
            _timeFormatter = timeFormatter;
            _processScriptJobViewModelFactory = processScriptJobViewModelFactory;
            _validationMessageProvider = validationMessageProvider;
            DispatchId = dispatchId;
        }

        public override string DispatchId { get; }

        public override IJobViewModelTreeRootNode CreateViewModel()
        {
            // Each call constructs a new InitializeModelJobViewModel over the same Job; nothing is
            // cached in this class.
            return new InitializeModelJobViewModel(Job, _timeFormatter, _processScriptJobViewModelFactory,
                _validationMessageProvider);
        }
    }
}
