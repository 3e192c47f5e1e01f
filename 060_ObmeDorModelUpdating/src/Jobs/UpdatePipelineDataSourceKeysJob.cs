/*
 * A pipeline job that asks the injected key columns updater to add the data source column to the
 * pipeline's keys. The work runs synchronously inside PerformActionForPipeline, which then returns
 * an already completed task. The factory creates it only for pipelines whose data source columns
 * are updated.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Jobs;

namespace ObmeDor.ModelUpdating.Jobs
{
    public class UpdatePipelineDataSourceKeysJob : PipelineJob, IUpdatePipelineDataSourceKeysJob
    {
        private readonly IDataSupplierKeyColumnsUpdater _dataSupplierKeyColumnsUpdater;
        private readonly IPipeline _pipeline;

        public UpdatePipelineDataSourceKeysJob(IPipeline pipeline, IDataSupplierKeyColumnsUpdater dataSupplierKeyColumnsUpdater) : base(pipeline)
        {
            _dataSupplierKeyColumnsUpdater = dataSupplierKeyColumnsUpdater;
            _pipeline = pipeline;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
        {
            // Runs on the calling thread; an exception thrown here escapes synchronously rather
            // than through a faulted task.
            _dataSupplierKeyColumnsUpdater.AddDataSourceColumnToKeys(_pipeline);
            return Task.CompletedTask;
        }
    }
}
