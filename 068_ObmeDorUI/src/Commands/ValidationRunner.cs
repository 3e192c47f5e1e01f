/*
 * Runs a synchronous or asynchronous action with view-state validation stopped, then starts
 * validation again in the background. The async version tags its debug logs with a fresh id per
 * call so that the messages of one run can be matched.
 */
using System;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.UI.Validation;
using ObmeDor.UICommon.Validation;

namespace ObmeDor.UI.Commands;

public class ValidationRunner : IValidationRunner
{
    private readonly IViewStateValidationManager viewStateValidationManager;
    private readonly ILogger logger;

    public ValidationRunner(IViewStateValidationManager viewStateValidationManager, ILogger logger)
    {
        this.viewStateValidationManager = viewStateValidationManager;
        this.logger = logger;
    }

    public void RunAndValidate(Action action)
    {
        viewStateValidationManager.Stop();
        // An exception from the action propagates before ValidateInBackground is reached, so
        // validation is not restarted in that case.
        action.Invoke();
        viewStateValidationManager.ValidateInBackground();
    }

    public async Task RunAndValidateAsync(Func<Task> action)
    {
        var logger = this.logger.ForContext("Id", Guid.NewGuid());

        viewStateValidationManager.Stop();
        logger.Debug("Validation stopped");

        // ConfigureAwait(false) lets the restart of validation run off the caller's
        // synchronization context.
        await action.Invoke().ConfigureAwait(false);
        logger.Debug("Background validation starting");

        viewStateValidationManager.ValidateInBackground();
        logger.Debug("Background validation started");
    }
}
