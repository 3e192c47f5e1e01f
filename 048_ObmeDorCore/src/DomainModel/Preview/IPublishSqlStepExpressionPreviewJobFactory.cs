/*
 * Declares creating SQL expression preview jobs, for a whole SQL step or for one calculation
 * column given by step id and column id, and returns the plain job rather than a validating
 * wrapper.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal interface IPublishSqlStepExpressionPreviewJobFactory
    {
        IPreviewPipelineStepSqlExpressionJob CreatePublishSqlStepExpressionPreviewJob(IPipeline pipeline, ISqlStep step, IWarehouseOperationContext warehouseOperationContext);

        IPreviewPipelineStepSqlExpressionJob CreatePublishCalculationColumnPreviewJob(IPipeline pipeline, System.Guid stepId, ColumnId columnId, IWarehouseOperationContext warehouseOperationContext);
    }
}
