/*
 * Runs data-source-specific model updates for columns newly chosen in a column selection change.
 * It takes the Ids of the columns marked to be added and awaits the updater with the pipeline,
 * those Ids and the cancellation token.
 */
using Pelvazo.Attributes;
using System. Linq;
using System. Threading;
using System. Threading. Tasks;
using Serilog;
using ObmeDor.Core.DomainModel. Pipelines; 
using ObmeDor.Core.DomainModel. Pipelines.Loaders; 
using ObmeDor.Core.DomainModel. Processing.Jobs;
using ObmeDor.Core.DomainModel. Workers; 
using ObmeDor.Core.Jobs; 
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI. Jobs
{ 
    internal class DataSourceSpecificConfigurationForNewSelectedColumnsJob: AsyncJob, IDataSourceSpecificConfigurationForNewSelectedColumnsJob
    {
        [NotNull] 
        private readonly IPipeline<IFromDataSourceTableLoader> _pipeline;
        [NotNull] 
        private readonly IColumnSelectionChanges _changes;
        [NotNull] 
        private readonly IDataSourceModelUpdater _dataSourceModelUpdater;

        public DataSourceSpecificConfigurationForNewSelectedColumnsJob([NotNull] IPipeline<IFromDataSourceTableLoader> pipeline,
            [NotNull] IColumnSelectionChanges changes, 
            [NotNull] IDataSourceModelUpdater dataSourceModelUpdater)
        {
            _pipeline = pipeline;
            _changes = changes;
            _dataSourceModelUpdater = dataSourceModelUpdater;
        }

        /// <summary>
        /// Fail is the error behavior this job reports to the job framework.
        /// </summary>
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
        {
            // ToList fixes the Id list before the asynchronous call, so the updater gets a
            // concrete list rather than a lazy query over _changes.
            var newColumnIds = _changes.ColumnsToBeAdded.Select(c => c.Id).ToList();
            // ConfigureAwait(false) lets the continuation run without returning to the caller's
            // synchronization context.
            await _dataSourceModelUpdater.UpdateForNewlySelectedColumns(_pipeline, newColumnIds,
                cancellationToken).ConfigureAwait (false);
        }
    }
}
