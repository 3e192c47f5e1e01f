/*
 * Decides whether a staging table preview is stale by running three checks through the warehouse
 * executor, the published-table repository and the summary comparer. A preview is stale when the
 * table's columns no longer fit the warehouse schema, when the pipeline publishes no table or a
 * different one, or when the summaries differ. Later checks run only when earlier ones pass.
 */
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
    internal class StagingTablePreviewStateManager : IStagingTablePreviewStateManager
    {
        private readonly IStagingTablePreviewSummaryComparer previewSummaryComparer;

        private readonly IWarehouseCommandExecutor executor;

        /// <summary>
        /// Supplies the column set that the staging table must still match for its data.
        /// </summary>
        private readonly WarehouseTableSchema warehouseTableSchema;
        
        public StagingTablePreviewStateManager(
            IStagingTablePreviewSummaryComparer previewSummaryComparer,
            IWarehouseCommandExecutor executor,
            WarehouseTableSchema warehouseTableSchema)
        {
            this.previewSummaryComparer  = previewSummaryComparer;
            this.executor                = executor;
            this.warehouseTableSchema    = warehouseTableSchema;
        }

        public bool IsStale(
            IStagingTablePreviewDefinition previewDefinition,
            IDataSupplierPipelinePublishedStagingTableRepository publishedTableRepository,
            CancellationToken cancellationToken)
        {
            return !TableContainsColumnsEquivalentForData(
                    previewDefinition.StagingTableId,
                    cancellationToken)
                || PipelineTableNotPublished(previewDefinition.StagingTableId, publishedTableRepository, cancellationToken)
                || !previewSummaryComparer.SummariesEqual(
                    previewDefinition,
                    this.executor,
                    cancellationToken);
        }

        /// <summary>
        /// Overridable, so the column check can be replaced without a warehouse connection.
        /// </summary>
        protected virtual bool TableContainsColumnsEquivalentForData(ITableId tableId, CancellationToken cancellationToken)
        {
            return this.executor.TableContainsColumnsEquivalentForData(
                tableId,
                warehouseTableSchema.Columns,
                cancellationToken);
        }

        /// <summary>
        /// Compares ids through executor.SchemaInfo rather than by reference, so schema details
        /// decide whether two ids name the same table.
        /// </summary>
        private bool PipelineTableNotPublished(ITableId tableId, IDataSupplierPipelinePublishedStagingTableRepository publishedTableRepository, CancellationToken cancellationToken)
        {
            var publishedTableId = RetrievePublishedTableId(publishedTableRepository, cancellationToken);

            // The object cast compares the reference itself with null; a null id means nothing is
            // published, which counts as stale.
            return (object)publishedTableId == null
                || !publishedTableId.EqualsTableId(tableId, executor.SchemaInfo);
        }

        /// <summary>
        /// May return null, which the caller treats as not published.
        /// </summary>
        protected virtual NamedTableId RetrievePublishedTableId(IDataSupplierPipelinePublishedStagingTableRepository publishedTableRepository, CancellationToken cancellationToken)
        {
            return publishedTableRepository.RetrievePublishedTableId(cancellationToken);
        }
    }
}
