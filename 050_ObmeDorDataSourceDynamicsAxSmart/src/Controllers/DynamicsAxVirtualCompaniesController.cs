/*
 * Starts a refresh of virtual companies tied to a dispatch id and sends its progress while it
 * runs. Run wraps the injected full-refresh job and view-model factories in a progress task. It
 * starts the messenger watching that task before running it, then awaits the task and the
 * messenger in turn, so the request finishes only once the messenger has finished too.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Serilog;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.DataSource.DynamicsAx.Smart.Controllers.Helper;
using ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Controllers
{
    [Lock(LockType.Properties)]
    [ResourceController]
    public class DynamicsAxVirtualCompaniesController : Controller
    {
        private readonly IFullRefreshDataSourcePipelinesJob<RefreshVirtualCompaniesJob> _fullRefreshDataSourcePipelinesJob;
        private readonly IJobStateMessenger _jobStateMessenger;
        private readonly IRefreshDataSourcePipelinesJobViewModelFactory _jobViewModelFactory;
        private readonly IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob> _refreshSchemasJobViewModelFactory;

        public DynamicsAxVirtualCompaniesController(
            IFullRefreshDataSourcePipelinesJob<RefreshVirtualCompaniesJob> fullRefreshDataSourcePipelinesJob,
            IJobStateMessenger jobStateMessenger,
            IRefreshDataSourcePipelinesJobViewModelFactory jobViewModelFactory,
            IRefreshDataSourcePipelinesRefreshJobViewModelFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob> refreshSchemasJobViewModelFactory)
        {
            _fullRefreshDataSourcePipelinesJob = fullRefreshDataSourcePipelinesJob;
            _jobStateMessenger = jobStateMessenger;
            _jobViewModelFactory = jobViewModelFactory;
            _refreshSchemasJobViewModelFactory = refreshSchemasJobViewModelFactory;
        }

        public Task RefreshVirtualCompanies(string dispatchId)
        {
            // Passes CancellationToken.None, so this action offers no way to cancel the refresh.
            return Run(dispatchId, CancellationToken.None);
        }

        private async Task Run(string dispatchId, CancellationToken cancellationToken)
        {
            // A new task and time formatter are created for every request; only the job and
            // factories are injected.
            var refreshVirtualCompaniesTask = new RefreshVirtualCompaniesTask(_fullRefreshDataSourcePipelinesJob, _jobViewModelFactory, _refreshSchemasJobViewModelFactory, new CurrentCultureTimeFormatter(), dispatchId);
            // The messenger is started before the task runs, so it is already watching from the
            // task's first state change.
            var messageTask = _jobStateMessenger.MessageChangesUntilFinished(refreshVirtualCompaniesTask);
            await refreshVirtualCompaniesTask.Run(Log.Logger, cancellationToken);
            // Awaited after the task, so the response waits until the messenger reports that it
            // has finished.
            await messageTask;
        }
    }
}
