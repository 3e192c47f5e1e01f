/*
 * A background action that runs the merged schema-refresh job, with dependency-cycle checking,
 * over a data source's pipelines and reports its progress. Run wraps the job and both view model
 * factories in a progress task tied to the config's dispatch id. It starts the messenger watching
 * that task, runs the task, and only then awaits the messenger.
 */
using Autofac.AttributeExtensions;
using Serilog;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Threading;

namespace ObmeDor.UI.Warehouses.Job;

public class MergeRefreshDataSourcePipelinesSchemasRunner :
    IBackgroundAction<RefreshDataSourcePipelinesSchemasRunnerConfig>
{
    private readonly IMergeRefreshDataSourcePipelinesJob<DependencyCycleCheckingRefreshPipelinesSchemasJob>
        _mergeRefreshDataSourcePipelinesJob;
    private readonly IRefreshDataSourcePipelinesJobViewModelFactory _viewModelFactory;

    private readonly
        IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob>
        _refreshSchemasViewModelFactory;

    private readonly IJobStateMessenger _jobStateMessenger;

    public MergeRefreshDataSourcePipelinesSchemasRunner(
        IMergeRefreshDataSourcePipelinesJob<DependencyCycleCheckingRefreshPipelinesSchemasJob>
            mergeRefreshDataSourcePipelinesJob,
        IRefreshDataSourcePipelinesJobViewModelFactory viewModelFactory,
        IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob>
            refreshSchemasViewModelFactory,
        IJobStateMessenger jobStateMessenger)
    {
        _mergeRefreshDataSourcePipelinesJob = mergeRefreshDataSourcePipelinesJob;
        _viewModelFactory = viewModelFactory;
        _refreshSchemasViewModelFactory = refreshSchemasViewModelFactory;
        _jobStateMessenger = jobStateMessenger;
    }

    public async Task Run(RefreshDataSourcePipelinesSchemasRunnerConfig config)
    {
        // Times shown in progress are formatted for the current culture.
        var refreshSchemasTask = new RefreshDataSourcePipelinesProgressTask(
            _mergeRefreshDataSourcePipelinesJob,
            _viewModelFactory,
            _refreshSchemasViewModelFactory,
            new CurrentCultureTimeFormatter(),
            config.ProgressDispatchId);

         // The messenger is started before the task runs so it can follow state changes from the
         // start. It is awaited only after the run, so the two proceed concurrently.
         var messageTask = _jobStateMessenger.MessageChangesUntilFinished(refreshSchemasTask);
         // With CancellationToken.None, this refresh can't be cancelled through this call. The
         // global Serilog logger receives its log output.
         await refreshSchemasTask.Run(Serilog.Log.Logger, CancellationToken.None).ConfigureAwait(false);
         await messageTask.ConfigureAwait(false);
    }
}
