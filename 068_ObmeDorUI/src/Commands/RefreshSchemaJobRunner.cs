/*
 * Runs a schema refresh for the configured pipelines as a background action and reports its
 * progress while it runs. A job built from the pipeline ids is wrapped in a progress task together
 * with a current-culture time formatter and the dispatch id. The progress task is then executed
 * while the job state messenger relays its changes.
 */
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Localization;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;
using Pelvazo.Threading;
using CancellationToken = System.Threading.CancellationToken;

namespace ObmeDor.UI.Commands
{
    public class RefreshSchemaJobRunner : IBackgroundAction<RefreshSchemaConfig>
    {
        private readonly IJobStateMessenger jobStateMessenger;
        private readonly IRefreshSchemaJobFactory refreshSchemaJobFactory;

        public RefreshSchemaJobRunner(
            IJobStateMessenger jobStateMessenger,
            IRefreshSchemaJobFactory refreshSchemaJobFactory)
        {
            this.jobStateMessenger = jobStateMessenger;
            this.refreshSchemaJobFactory = refreshSchemaJobFactory;
        }

        public async Task Run(RefreshSchemaConfig config)
        {
            RefreshSchemaProgressTask refreshSchemaProgressTask = new RefreshSchemaProgressTask(
                refreshSchemaJobFactory.CreateRefreshSchemaJob(config.PipelineIds), 
                new CurrentCultureTimeFormatter(), 
                config.DispatchId);
            // The messenger starts before the task runs, so changes from the very start are
            // relayed. Its task is awaited only after the refresh completes.
            Task messageTask = jobStateMessenger.MessageChangesUntilFinished(refreshSchemaProgressTask);
            // CancellationToken.None means the refresh cannot be cancelled through this call.
            await refreshSchemaProgressTask.Run(Log.Logger, CancellationToken.None)
                .ConfigureAwait(false);
            // Awaiting this keeps Run from completing before the messenger's task has finished.
            await messageTask.ConfigureAwait(false);
        }
    }
}
