/*
 * Invalidates a pipeline's preview data by clearing the summary of its published preview staging
 * table and stamping a new preview migration time. InvalidatePreview chooses the data supplier ids
 * from the loader kind, then calls ClearPreviewSummaryAndUpdateMigrationTime once per id. That
 * method keys the work on the pipeline id paired with the supplier id, and does its lookup,
 * clearing and update through the command executor of the current warehouse operation context.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class LoaderPreviewInvalidator: ILoaderPreviewInvalidator
    {
        readonly IWarehouseOperationContext _warehouseOperationContext;
        readonly IVirtualDataSuppliersProvider _virtualDataSuppliersProvider;
        readonly IDataSuppliersProvider _dataSuppliersProvider;
        readonly IPublishedStagingTablesRepositoryFactory _publishedStagingTablesRepositoryFactory;
        readonly ILogger _logger;

        public LoaderPreviewInvalidator(
            IWarehouseOperationContext warehouseOperationContext, 
            IVirtualDataSuppliersProvider virtualDataSuppliersProvider, 
            IDataSuppliersProvider dataSuppliersProvider,
            IPublishedStagingTablesRepositoryFactory publishedStagingTablesRepositoryFactory, 
            ILogger logger)
        {
            _warehouseOperationContext = warehouseOperationContext;
            _virtualDataSuppliersProvider = virtualDataSuppliersProvider;
            _dataSuppliersProvider = dataSuppliersProvider;
            _publishedStagingTablesRepositoryFactory = publishedStagingTablesRepositoryFactory;
            _logger = logger;
        }

        /// <summary>
        /// Exceptions are logged as warnings and not rethrown, so a failed invalidation never fails
        /// the caller; in the table loader branch, an exception also skips every supplier after the
        /// failing one.
        /// </summary>
        public async Task InvalidatePreview(IPipeline pipeline, CancellationToken cancellationToken)
        {
            try
            {
                await pipeline.Loader.Match(
                    async dataSourceTableLoader =>
                    {
                        // A table loader can map to several virtual data suppliers, and each of
                        // these can expand to several concrete suppliers, so each concrete
                        // supplier is cleared under its own id.
                        foreach (var virtualDataSupplier in _virtualDataSuppliersProvider.GetVirtualDataSuppliers(dataSourceTableLoader))
                        {
                            (await _dataSuppliersProvider.GetAllDataSuppliersAsync(virtualDataSupplier, cancellationToken).ConfigureAwait(false))
                                .ForEach(ds => ClearPreviewSummaryAndUpdateMigrationTime(pipeline, DataSupplierId.FromDataSupplier(ds), cancellationToken));
                        }
                    },
                    dataSourceQueryLoader =>
                    {
                        // A query loader is a single supplier, so its id comes straight from the
                        // loader.
                        ClearPreviewSummaryAndUpdateMigrationTime(pipeline, DataSupplierId.FromDataSourceQueryLoader(dataSourceQueryLoader), cancellationToken);
                        return Task.CompletedTask;
                    },
                    dateSettingsLoader =>
                    {
                        // Date settings and data entry loaders have no real supplier, so their
                        // preview is keyed on the null supplier id.
                        ClearPreviewSummaryAndUpdateMigrationTime(pipeline, DataSupplierId.NullDataSupplier, cancellationToken);
                        return Task.CompletedTask;
                    },
                    dataEntryLoader =>
                    {
                        ClearPreviewSummaryAndUpdateMigrationTime(pipeline, DataSupplierId.NullDataSupplier, cancellationToken);
                        return Task.CompletedTask;
                    },
                    pipelineLoader => Task.CompletedTask,
                    warehouseQueryLoader => Task.CompletedTask
                ).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _logger.Warning(e, "An error occurred whilst invalidating preview data for {Pipeline}", pipeline.Name.Display.DefaultCultureValue);
            }
        }

        void ClearPreviewSummaryAndUpdateMigrationTime(IPipeline pipeline, DataSupplierId dataSupplierId, CancellationToken cancellationToken)
        {
            var pipelineDataSupplierId = new PipelineDataSupplierId(pipeline.Id, dataSupplierId);
            // A repository is created on each call, bound to the context's command executor, so
            // the lookup and the update below use the same executor.
            var publishedStagingTablesRepository = _publishedStagingTablesRepositoryFactory.Create(_warehouseOperationContext.CommandExecutor);
            var namedTableId = publishedStagingTablesRepository.RetrievePublishedPreviewStagingTableId(pipelineDataSupplierId, cancellationToken);
            // With no published preview table there is no summary to clear, but the migration time
            // below is still updated.
            if (namedTableId != null)
            {
                new PreviewTablesRepository(_warehouseOperationContext.CommandExecutor).ClearSummary(namedTableId);
            }
            
            publishedStagingTablesRepository.UpdatePreviewStagingTableLastMigrationTime(pipelineDataSupplierId);
        }
    }
}
