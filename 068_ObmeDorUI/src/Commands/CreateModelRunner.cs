/*
 * Background action that builds a model-initialization job for the configured modules and runs it
 * as a progress task while its state is reported. Run creates the task and starts the messenger
 * watching it. It then awaits the task, then the messenger.
 */
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Localization;
using ObmeDor.UI.Controllers.Helper.ModelCreation;
using ObmeDor.UI.Models.Jobs.Processing;
using ObmeDor.UICore;
using Pelvazo.Threading;

namespace ObmeDor.UI.Commands;

public class CreateModelRunner : IBackgroundAction<CreateModelRunnerConfig>
{
    readonly IInitializeModelJobFactory _initializeModelJobFactory;
    readonly IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;
    readonly IValidationMessageProvider _validationMessageProvider;
    readonly IJobStateMessenger _jobStateMessenger;

    public CreateModelRunner(IInitializeModelJobFactory initializeModelJobFactory,
        IProcessScriptJobViewModelFactory processScriptJobViewModelFactory,
        IValidationMessageProvider validationMessageProvider,
        IJobStateMessenger jobStateMessenger)
    {
        _initializeModelJobFactory = initializeModelJobFactory;
        _processScriptJobViewModelFactory = processScriptJobViewModelFactory;
        _validationMessageProvider = validationMessageProvider;
        _jobStateMessenger = jobStateMessenger;
    }

    public async Task Run(CreateModelRunnerConfig config)
    {
        // The task combines the job, a current-culture time formatter, the view model factory,
        // validation messages and the dispatch id from the config.
        var task = new InitializeModelProgressTask(
            _initializeModelJobFactory.CreateInitializeModelJob(config.ModuleNames),
            new CurrentCultureTimeFormatter(),
            _processScriptJobViewModelFactory,
            _validationMessageProvider,
            config.DispatchId);

        // The messenger is started before the task runs, so changes from the start of the run can
        // be observed.
        var messageTask = _jobStateMessenger.MessageChangesUntilFinished(task);
        // CancellationToken.None means the run cannot be cancelled from here. The global Serilog
        // logger is passed in.
        await task.Run(Log.Logger, CancellationToken.None).ConfigureAwait(false);
        // Awaiting the messenger afterwards makes Run complete only once messaging has ended, and
        // rethrows any exception it raised.
        await messageTask.ConfigureAwait(false);
    }
}
