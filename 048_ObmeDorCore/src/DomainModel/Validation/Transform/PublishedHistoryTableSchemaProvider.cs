/*
 * Looks up the warehouse schema of the history table published for a pipeline. GetHistoryTable
 * opens one command executor and builds a repository on it to find the pipeline's table id. It
 * then reads that table's schema through the same executor and disposes the executor on the way
 * out.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class PublishedHistoryTableSchemaProvider : IPublishedHistoryTableSchemaProvider
    {
        private IWarehouseConnectionProvider warehouseConnectionProvider;
        private IPublishedHistoryTablesRepositoryFactory repositoryFactory;

        public PublishedHistoryTableSchemaProvider(IWarehouseConnectionProvider warehouseConnectionProvider, IPublishedHistoryTablesRepositoryFactory repositoryFactory)
        {
            this.warehouseConnectionProvider = warehouseConnectionProvider;
            this.repositoryFactory = repositoryFactory;
        }

        public WarehouseTableSchema GetHistoryTable(IPipeline pipeline, IHistoryStep step, CancellationToken cancellationToken)
        {
            try
            {
                using IWarehouseCommandExecutor warehouseCommandExecutor = this.warehouseConnectionProvider.CreateCommandExecutor();
                NamedTableId tableId = this.repositoryFactory.Create(warehouseCommandExecutor).GetTable(pipeline.Id, cancellationToken);
                // The repository lookup and the schema read share one executor, so both must
                // finish before the using declaration disposes it. A null table id gives null
                // without a schema read.
                return tableId != null ? warehouseCommandExecutor.GetWarehouseTableSchema(tableId, cancellationToken) : null;
            }
            catch (Exception)
            {
                // Any exception, cancellation included, becomes null, which is the same result as
                // a pipeline with no published table.
                return null;
            }
        }
    }
}
