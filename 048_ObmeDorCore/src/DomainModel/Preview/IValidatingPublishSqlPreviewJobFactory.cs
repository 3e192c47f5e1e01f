/*
 * Declares the validating counterparts of IPublishSqlStepExpressionPreviewJobFactory, with the
 * same two methods and parameters, each result wrapped with an ITransformPreviewRuleSet validation
 * job.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IValidatingPublishSqlPreviewJobFactory
    {
        IValidatingPreviewJob<ITransformPreviewRuleSet, IPreviewPipelineStepSqlExpressionJob> 
            CreatePublishSqlStepExpressionPreviewJob(IPipeline pipeline, ISqlStep step, IWarehouseOperationContext warehouseOperationContext);
        /// <summary>
        /// Targets one calculation column by step id and column id, instead of a whole ISqlStep
        /// object.
        /// </summary>
        IValidatingPreviewJob<ITransformPreviewRuleSet, IPreviewPipelineStepSqlExpressionJob> 
            CreatePublishCalculationColumnPreviewJob(IPipeline pipeline, Guid stepId, ColumnId columnId, IWarehouseOperationContext warehouseOperationContext);
    }
}
