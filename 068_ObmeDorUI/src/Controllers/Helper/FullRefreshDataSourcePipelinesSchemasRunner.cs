/*
 * Runs a full schema refresh of data source pipelines as a background action configured with a
 * progress dispatch id. Run builds a progress task from the injected refresh job, both view-model
 * factories and a current-culture time formatter. It hands that task to the job state messenger,
 * then runs the task and waits for the messaging to finish as well.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Threading;

namespace ObmeDor.UI.Controllers.Helper
{
    public class FullRefreshDataSourcePipelinesSchemasRunner : IBackgroundAction<RefreshDataSourcePipelinesSchemasRunnerConfig>
    {
        private readonly IFullRefreshDataSourcePipelinesJob<DependencyCycleCheckingRefreshPipelinesSchemasJob> mergeRefreshDataSourcePipelinesJob;
        private readonly IRefreshDataSourcePipelinesJobViewModelFactory viewModelFactory;
        private readonly IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob> refreshSchemasViewModelFactory;
        private readonly IJobStateMessenger jobStateMessenger;

        public FullRefreshDataSourcePipelinesSchemasRunner(
            IFullRefreshDataSourcePipelinesJob<DependencyCycleCheckingRefreshPipelinesSchemasJob> mergeRefreshDataSourcePipelinesJob,
            IRefreshDataSourcePipelinesJobViewModelFactory viewModelFactory,
            IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob> refreshSchemasViewModelFactory,
            IJobStateMessenger jobStateMessenger)
        {
            this.mergeRefreshDataSourcePipelinesJob = mergeRefreshDataSourcePipelinesJob;
            this.viewModelFactory = viewModelFactory;
            this.refreshSchemasViewModelFactory = refreshSchemasViewModelFactory;
            this.jobStateMessenger = jobStateMessenger;
        }

        public async Task Run(RefreshDataSourcePipelinesSchemasRunnerConfig config)
        {
            var progressTask = new RefreshDataSourcePipelinesProgressTask(
                mergeRefreshDataSourcePipelinesJob, viewModelFactory, 
                refreshSchemasViewModelFactory, new CurrentCultureTimeFormatter(), config.ProgressDispatchId);
            // The messaging task is obtained before the progress task starts and is awaited only
            // after the progress task ends, so Run completes only once both have completed.
            var messageTask = jobStateMessenger.MessageChangesUntilFinished(progressTask);
            // The refresh uses the global Serilog logger and CancellationToken.None, so nothing
            // passed to Run can cancel it; ConfigureAwait(false) keeps the continuation from
            // resuming on a captured context.
            await progressTask.Run(Log.Logger, CancellationToken.None).ConfigureAwait(false);
            await messageTask.ConfigureAwait(false);
        }
    }
}
