/*
 * Pairs a schema-refresh validation job with a preview loader job for a pipeline loaded from a
 * warehouse query.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

namespace ObmeDor.Core.DomainModel.Preview;

internal class ValidatingFromWarehouseQueryPreviewForSchemaRefreshJobFactory :
    IValidatingFromWarehouseQueryPreviewForSchemaRefreshJobFactory
{
    private readonly IFromWarehouseQueryPreviewForSchemaRefreshValidationFactory
        _fromWarehouseQueryPreviewForSchemaRefreshValidationFactory;

    private IPreviewPipelineLoaderJobFactory _previewPipelineLoaderJobFactory;

    public ValidatingFromWarehouseQueryPreviewForSchemaRefreshJobFactory(
        IFromWarehouseQueryPreviewForSchemaRefreshValidationFactory fromWarehouseQueryPreviewForSchemaRefreshValidationFactory,
        IPreviewPipelineLoaderJobFactory previewPipelineLoaderJobFactory)
    {
        _fromWarehouseQueryPreviewForSchemaRefreshValidationFactory =
            fromWarehouseQueryPreviewForSchemaRefreshValidationFactory;
        _previewPipelineLoaderJobFactory = previewPipelineLoaderJobFactory;
    }

    public IValidatingPreviewJob<IFromWarehouseQueryLoaderSchemaRefreshPreviewRuleSet, IPreviewPipelineLoaderJob>
        CreateJob(IReadOnlyModel model, IPipeline<IFromWarehouseQueryLoader> pipeline,
            SourcePreviewSize sourcePreviewSize)
    {
        var validationJob = _fromWarehouseQueryPreviewForSchemaRefreshValidationFactory.CreateValidationJob(pipeline);
        // The processed-data flag comes from the model's profile options, not from the caller.
        var loader = _previewPipelineLoaderJobFactory.CreateJob(pipeline, sourcePreviewSize, model.ProfileOptions.UseProcessedDataIfAvailable);


        // Validation and loader jobs are built independently here; how they are run together is
        // left to ValidatingPreviewJob.
        return new ValidatingPreviewJob<IFromWarehouseQueryLoaderSchemaRefreshPreviewRuleSet,
            IPreviewPipelineLoaderJob>(validationJob, loader);
    }
}
