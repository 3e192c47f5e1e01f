/*
 * Yields the warehouse indexes that count as valid for a pipeline's table schema, with one method
 * for staging and one for the warehouse. Both methods take the same three inputs, including a
 * provider for the optimize-for-warehouse-reporting setting.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Indexes
{
    using System.Collections.Generic;
    using Results;
    using Warehouse;

    public interface IPipelineWarehouseIndexes
    {
        IEnumerable<WarehouseIndex> ValidStagingIndexes(
            IPipeline pipeline,
            IPipelineTableSchema schema,
            IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider);

        IEnumerable<WarehouseIndex> ValidWarehouseIndexes(
            IPipeline pipeline,
            IPipelineTableSchema schema,
            IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider);
    }
}
