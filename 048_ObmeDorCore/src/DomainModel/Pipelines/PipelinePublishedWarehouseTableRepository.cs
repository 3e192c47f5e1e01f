/*
 * Binds the published warehouse tables repository to one pipeline. Reading and setting the
 * published table id both pass the stored pipeline's Id, so callers work with that pipeline's
 * table without handling ids themselves. The cancellation token is forwarded only to the read,
 * since the set call takes none.
 */
using System.Threading;
using ObmeDor.SqlGraph;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    internal class PipelinePublishedWarehouseTableRepository
        : IPipelinePublishedWarehouseTableRepository
    {
        private IPipeline pipeline;
        private IPipelinePublishedWarehouseTablesRepository warehouseTablesRepository;

        public PipelinePublishedWarehouseTableRepository(IPipeline pipeline, IPipelinePublishedWarehouseTablesRepository warehouseTablesRepository)
        {
            this.pipeline = pipeline;
            this.warehouseTablesRepository = warehouseTablesRepository;
        }

        public NamedTableId RetrievePublishedTableId(CancellationToken cancellationToken)
        {
            return this.warehouseTablesRepository.RetrievePublishedWarehouseTableId(this.pipeline.Id, cancellationToken);
        }

        public void SetPublishedTableId(ITableId tableId)
        {
            this.warehouseTablesRepository.SetPublishedWarehouseTableId(this.pipeline.Id, tableId);
        }
    }
}
