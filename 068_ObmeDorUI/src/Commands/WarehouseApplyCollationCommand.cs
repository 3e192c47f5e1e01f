/*
 * Runs an apply-collation job asynchronously with progress reporting. Execute creates the job from
 * the factory, then inside the validation runner wraps it in a progress task and starts the
 * messenger that sends the task's state changes. It runs the job and awaits the messenger
 * afterwards. The progress task exposes the dispatch id and builds a job view model that also uses
 * the process-script view model factory.
 */
using ObmeDor.UICore.JobViewModels;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Models.Jobs;
using ObmeDor.UI.Models.Jobs.Processing;
using ObmeDor.UICommon.Validation;
using ObmeDor.UICore;
using Pelvazo.Time.Formatting.TimeFormatter;
using Pelvazo.Web.Core.Commands;
using ILogger = Serilog.ILogger;
using Log = Serilog.Log;
using IProcessScriptJobViewModelFactory = ObmeDor.UI.Models.Jobs.Processing.IProcessScriptJobViewModelFactory;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class WarehouseApplyCollationCommand : IAsyncCommand
{
    private readonly IValidationRunner _validationRunner;
    private readonly IApplyCollationJobFactory _applyCollationJobFactory;
    private readonly ILogger _logger;
    private readonly IJobStateMessenger _jobStateMessenger;
    private readonly ITimeFormatter _timeFormatter;
    private readonly IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;

    public WarehouseApplyCollationCommand(IValidationRunner validationRunner, IApplyCollationJobFactory applyCollationJobFactory, ILogger logger, IJobStateMessenger jobStateMessenger, ITimeFormatter timeFormatter, IProcessScriptJobViewModelFactory processScriptJobViewModelFactory)
    {
        _validationRunner = validationRunner;
        _applyCollationJobFactory = applyCollationJobFactory;
        _logger = logger;
        _jobStateMessenger = jobStateMessenger;
        _timeFormatter = timeFormatter;
        _processScriptJobViewModelFactory = processScriptJobViewModelFactory;
    }

    public string DispatchId { get; set; }

    public Task Execute()
    {
        // The job is created before and outside RunAndValidateAsync, so a factory exception is
        // thrown straight from Execute.
        var job = _applyCollationJobFactory.CreateApplyCollationJob();
        return _validationRunner.RunAndValidateAsync(async () =>
        {
            var statusTask = new ApplyCollationProgressTask(job, _timeFormatter, _processScriptJobViewModelFactory, DispatchId);
            // The messenger starts before the job runs and is awaited only after it, so messages
            // flow during the run and the task completes once both are finished.
            var messageTask = _jobStateMessenger.MessageChangesUntilFinished<object>(statusTask);
            // This uses the injected logger, not Serilog's global Log.Logger as the
            // reporting-calculations runner does, and CancellationToken.None leaves the job
            // uncancellable.
            await statusTask.Run(_logger, CancellationToken.None);

            await messageTask;
        });
    }
}

/// <summary>
/// Progress task for the apply-collation job. It returns the dispatch id given at construction and
/// builds the job view model from the job, the time formatter and the process-script view model
/// factory.
/// </summary>
public class ApplyCollationProgressTask : JobProgressTask<ApplyCollationJob>
{
    private readonly ITimeFormatter _timeFormatter;
    private readonly IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;

    public ApplyCollationProgressTask(ApplyCollationJob job, ITimeFormatter timeFormatter, IProcessScriptJobViewModelFactory processScriptJobViewModelFactory, string dispatchId) : base(job)
    {
        _timeFormatter = timeFormatter;
        _processScriptJobViewModelFactory = processScriptJobViewModelFactory;
        DispatchId = dispatchId;
    }

    public override string DispatchId { get; }
    public override IJobViewModelTreeRootNode CreateViewModel()
    {
        return new ApplyCollationJobViewModel(Job, _timeFormatter, _processScriptJobViewModelFactory);
    }
}
