/*
 * Runs a pipeline schema refresh job to completion and turns its job group into a full job
 * progress view model. The two public methods differ only in which job the factory creates: one
 * merges the data supplier source schema, the other refreshes the input schema. Both go through
 * RunRefresh.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.Jobs.Solution;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Controllers.Helper
{
    public class PipelineSchemasRefresher : IPipelineSchemasRefresher
    {
        private ITimeFormatter _timeFormatter;
        private IJobProgressViewModelFactory _jobProgressViewModelFactory;
        private IRefreshPipelineSchemasJobFactory _refreshPipelineSchemasJobFactory;
        private IValidatingRefreshPipelineInputSchemaMessagesProvider _refreshPipelineInputSchemaMessagesProvider;

        public PipelineSchemasRefresher(ITimeFormatter timeFormatter, IJobProgressViewModelFactory jobProgressViewModelFactory, IRefreshPipelineSchemasJobFactory refreshPipelineSchemasJobFactory, IValidatingRefreshPipelineInputSchemaMessagesProvider refreshPipelineInputSchemaMessagesProvider)
        {
            _timeFormatter = timeFormatter;
            _jobProgressViewModelFactory = jobProgressViewModelFactory;
            _refreshPipelineSchemasJobFactory = refreshPipelineSchemasJobFactory;
            _refreshPipelineInputSchemaMessagesProvider = refreshPipelineInputSchemaMessagesProvider;
        }

        public async Task<FullJobProgressViewModel> MergeDataSupplierSourceSchema()
        {
            var job = _refreshPipelineSchemasJobFactory.CreateForMergeSchema();
            return await RunRefresh(job).ConfigureAwait(false);
        }

        public async Task<FullJobProgressViewModel> RefreshInputSchema()
        {
            var job = _refreshPipelineSchemasJobFactory.CreateForRefreshInputSchema();
            return await RunRefresh(job).ConfigureAwait(false);
        }

        private async Task<FullJobProgressViewModel> RunRefresh(RefreshPipelineSchemasJob job)
        {
            // The job is awaited to its end, cannot be cancelled, and logs to the global Serilog
            // logger; the view model below is built only after it finishes.
            await job.RunAsync(Log.Logger, CancellationToken.None).ConfigureAwait(false);
            // The job group is wrapped with the time formatter and the input schema messages
            // provider, then passed to the progress factory with null as its second argument.
            var viewModel = new RefreshPipelineSchemasJobViewModel(job.JobGroup, _timeFormatter, _refreshPipelineInputSchemaMessagesProvider);
            return _jobProgressViewModelFactory.CreateFullJobProgressViewModel(viewModel, null);
        }
    }
}
