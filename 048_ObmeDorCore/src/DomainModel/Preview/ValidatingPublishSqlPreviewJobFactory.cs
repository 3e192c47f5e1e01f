/*
 * Wraps each preview job from the SQL-expression job factory in a ValidatingPreviewJob, pairing it
 * with a matching validation job from the pipeline preview validation factory. The SQL step path
 * validates with CreateValidationJobForSqlStepPreview and the step's id. The calculation column
 * path validates with CreateValidationJobForStepCalculationPreview and the given step id. Both
 * return the same generic wrapper type, typed on the transform preview rule set and the composite
 * preview job.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Preview;

internal class ValidatingPublishSqlPreviewJobFactory : IValidatingPublishSqlPreviewJobFactory
{
    private readonly IPipelinePreviewValidationFactory pipelinePreviewValidationFactory;
    private readonly IPublishSqlStepExpressionPreviewJobFactory publishSqlStepExpressionPreviewJobFactory;

    public ValidatingPublishSqlPreviewJobFactory(IPipelinePreviewValidationFactory pipelinePreviewValidationFactory, IPublishSqlStepExpressionPreviewJobFactory publishSqlStepExpressionPreviewJobFactory)
    {
        this.pipelinePreviewValidationFactory = pipelinePreviewValidationFactory;
        this.publishSqlStepExpressionPreviewJobFactory = publishSqlStepExpressionPreviewJobFactory;
    }

    public IValidatingPreviewJob<ITransformPreviewRuleSet, IPreviewPipelineStepSqlExpressionJob> CreatePublishSqlStepExpressionPreviewJob(IPipeline pipeline, ISqlStep step, IWarehouseOperationContext warehouseOperationContext)
    {
        // The inner job is created first, so any exception from building it is raised before a
        // validation job is requested.
        var job = publishSqlStepExpressionPreviewJobFactory.CreatePublishSqlStepExpressionPreviewJob(pipeline, step, warehouseOperationContext);
        return new ValidatingPreviewJob<ITransformPreviewRuleSet, IPreviewPipelineStepSqlExpressionJob>(pipelinePreviewValidationFactory.CreateValidationJobForSqlStepPreview(pipeline, step.Id), job);
    }

    public IValidatingPreviewJob<ITransformPreviewRuleSet, IPreviewPipelineStepSqlExpressionJob> CreatePublishCalculationColumnPreviewJob(IPipeline pipeline, Guid stepId, ColumnId columnId, IWarehouseOperationContext warehouseOperationContext)
    {
        // For an unknown step id, the inner factory throws StepNotFoundException here, before
        // validation is built.
        var job = publishSqlStepExpressionPreviewJobFactory.CreatePublishCalculationColumnPreviewJob(pipeline, stepId, columnId, warehouseOperationContext);
        // The column id is not passed to validation; the validation job is chosen only by pipeline
        // and step id.
        return new ValidatingPreviewJob<ITransformPreviewRuleSet, IPreviewPipelineStepSqlExpressionJob>(pipelinePreviewValidationFactory.CreateValidationJobForStepCalculationPreview(pipeline, stepId), job);
    }
}
