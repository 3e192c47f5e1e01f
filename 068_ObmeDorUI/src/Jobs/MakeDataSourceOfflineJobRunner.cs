/*
 * Runs the make-offline job for one data source as a background action. It builds the job through
 * the factory and wraps it in a progress task tagged with the configured dispatch id, using the
 * time formatter and validation message provider. It starts messaging the task's state, runs the
 * task, then waits for the messaging to end.
 */
namespace ObmeDor.UI.Jobs
{
    #region Using Directives

    using System.Threading;
    using System.Threading.Tasks;

    using Serilog;

    using ObmeDor.Core.DomainModel.Processing;
    using ObmeDor.Core.DomainModel.Validation.DataSource;
    using ObmeDor.UI.Helper;
    using ObmeDor.UICore;
    using Pelvazo.Threading;
    using Pelvazo.Time.Formatting.TimeFormatter;

    #endregion

    public class MakeDataSourceOfflineJobRunner : IBackgroundAction<MakeDataSourceOfflineConfig>
    {
        private readonly IJobStateMessenger messenger;

        private readonly ITimeFormatter timeFormatter;

        private readonly IValidationMessageProvider validationMessageProvider;

        private readonly MakeDataSourceOfflineJobFactory makeDataSourceOfflineJobFactory;

        public MakeDataSourceOfflineJobRunner(
            IJobStateMessenger jobStateMessenger,
            ITimeFormatter timeFormatter,
            IValidationMessageProvider validationMessageProvider,
            MakeDataSourceOfflineJobFactory makeDataSourceOfflineJobFactory)
        {
            messenger = jobStateMessenger;
            this.timeFormatter = timeFormatter;
            this.validationMessageProvider = validationMessageProvider;
            this.makeDataSourceOfflineJobFactory = makeDataSourceOfflineJobFactory;
        }

        public async Task Run(MakeDataSourceOfflineConfig config)
        {
            var task = new MakeDataSourceOfflineProgressTask(
                makeDataSourceOfflineJobFactory.CreateJob(config.DataSource),
                config.DispatchId,
                timeFormatter,
                validationMessageProvider);

            // Messaging starts before the run so changes during it can be reported, and is awaited
            // afterwards so Run does not return while the messenger is still working.
            var messageTask = messenger.MessageChangesUntilFinished(task);

            // Uses the global Serilog logger and CancellationToken.None, so the run cannot be
            // cancelled from here; if it throws, messageTask is never awaited.
            await task.Run(Log.Logger, CancellationToken.None).ConfigureAwait(false);

            await messageTask.ConfigureAwait(false);
        }
    }
}
