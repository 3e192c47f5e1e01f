/*
 * Wraps a process script job in a decorator that records its progress as a timed activity. Each
 * call builds a fresh JobActivity from a new process-script activity, the job itself, the failure
 * reason builder and the current culture set. It then hands that activity, the original job and
 * the shared timed-logger factory to ProcessScriptActivityLoggingJob. The returned job keeps the
 * same script type T, so callers can use it in place of the original.
 */
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Cultures;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.ActivityLogging;
using ObmeDor.UI.Processing.Activities;

namespace ObmeDor.UI.Processing;

internal class ActivityLoggingProcessScriptJobFactory : IActivityLoggingProcessScriptJobFactory
{
    private readonly IModellerTimedActivityLoggerFactory modellerTimedActivityLoggerFactory;
    private readonly ProcessModelActivity processModelActivity;
    private readonly ITaskFailureReasonBuilder failureReasonBuilder;
    private readonly ICultureProvider cultures;

    public ActivityLoggingProcessScriptJobFactory(
        IModellerTimedActivityLoggerFactory modellerTimedActivityLoggerFactory,
        ProcessModelActivity processModelActivity,
        ITaskFailureReasonBuilder failureReasonBuilder,
        ICultureProvider cultures
    )
    {
        this.modellerTimedActivityLoggerFactory = modellerTimedActivityLoggerFactory;
        this.processModelActivity = processModelActivity;
        this.failureReasonBuilder = failureReasonBuilder;
        this.cultures = cultures;
    }

    public IProcessScriptJob<T> CreateProcessScriptJob<T>(IProcessScriptJob<T> processScriptJob)
        where T : IProcessScript
    {
        // A new activity is created on every call, so two wrapped jobs never share one activity.
        // The culture set is read at call time rather than at construction.
        var activity = new JobActivity(
            activity: processModelActivity.CreateProcessScriptActivity(),
            job: processScriptJob,
            failureReasonBuilder: failureReasonBuilder,
            cultures: cultures.CultureSet
        );

        return new ProcessScriptActivityLoggingJob<T>(processScriptJob, activity, modellerTimedActivityLoggerFactory);
    }
}
