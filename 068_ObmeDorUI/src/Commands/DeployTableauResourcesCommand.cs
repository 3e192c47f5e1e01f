/*
 * Starts a Tableau deployment from the UI as a background job and streams its progress back to the
 * caller. DeployTableauResourcesCommand.Execute hands its ProgressDispatchId to the view-scoped
 * background runner. The runner then resolves DeployTableauResourcesRunner and calls Run with that
 * id. Run wraps the deploy job in a DeployTableauResourcesProgressTask, which is tagged with the
 * same dispatch id. It then runs the progress messenger and the job side by side, so progress
 * updates reach the client while the job executes.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.UI.Models.Jobs;
using Pelvazo.Time.Formatting.TimeFormatter;
using Pelvazo.Threading;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScript]
    public class DeployTableauResourcesCommand : ICommand
    {
        /// <summary>
        /// The only dependency; Execute delegates all the work to it, so the command itself holds
        /// no job state.
        /// </summary>
        private readonly IModellerViewScopedBackgroundRunner backgroundRunner;

        public DeployTableauResourcesCommand(IModellerViewScopedBackgroundRunner backgroundRunner)
        {
            this.backgroundRunner = backgroundRunner;
        }

        /// <summary>
        /// Set before Execute is called. The value travels unchanged through Run into the progress
        /// task's DispatchId, which ties progress messages to the caller that asked for them.
        /// </summary>
        public string ProgressDispatchId { get; set; }

        public void Execute()
        {
            backgroundRunner.Run<DeployTableauResourcesRunner, string>(ProgressDispatchId, true);
        }

        public void Revert()
        {
        }
    }

    public class DeployTableauResourcesRunner : IBackgroundAction<string>
    {
        private readonly IDeployToTableauJob deployToTableauJob;
        private readonly IJobStateMessenger jobStateMessenger;
        private readonly ITimeFormatter timeFormatter;

        public DeployTableauResourcesRunner(IDeployToTableauJob deployToTableauJob,
                                            IJobStateMessenger jobStateMessenger,
                                            ITimeFormatter timeFormatter)
        {
            this.deployToTableauJob = deployToTableauJob;
            this.jobStateMessenger = jobStateMessenger;
            this.timeFormatter = timeFormatter;
        }

        /// <summary>
        /// The returned task completes only when both the messenger loop and the job have finished.
        /// If either one faults, the combined task faults too, but only after the other has also
        /// completed.
        /// </summary>
        public System.Threading.Tasks.Task Run(string dispatchId)
        {
            var summaryProgressTask = new DeployTableauResourcesProgressTask(deployToTableauJob, timeFormatter, dispatchId);

            return System.Threading.Tasks.Task.WhenAll(
                jobStateMessenger.MessageChangesUntilFinished<object>(summaryProgressTask),
                summaryProgressTask.Run(Serilog.Log.Logger, System.Threading.CancellationToken.None));
        }
    }

    /// <summary>
    /// Binds the deploy job to a dispatch id and a view-model factory, which lets the messenger
    /// publish the job's state changes.
    /// </summary>
    internal class DeployTableauResourcesProgressTask : JobProgressTask<IDeployToTableauJob>
    {
        private readonly ITimeFormatter timeFormatter;

        public DeployTableauResourcesProgressTask(IDeployToTableauJob job, ITimeFormatter timeFormatter, string dispatchId) : base(job)
        {
            this.timeFormatter = timeFormatter;
            DispatchId = dispatchId;
        }

        public override string DispatchId { get; }

        /// <summary>
        /// Builds a new root view model over the current job. The time formatter is passed through
        /// to it.
        /// </summary>
        public override IJobViewModelTreeRootNode CreateViewModel()
        {
            return new DeployToTableauRootJobViewModel(Job, timeFormatter);
        }
    }
}
