/*
 * Declares creating a validating preview job for schema refresh; the generic pipeline type limits
 * it to pipelines whose loader is an IFromWarehouseQueryLoader.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IValidatingFromWarehouseQueryPreviewForSchemaRefreshJobFactory
    {
        IValidatingPreviewJob<IFromWarehouseQueryLoaderSchemaRefreshPreviewRuleSet, IPreviewPipelineLoaderJob> 
            CreateJob(IReadOnlyModel model, IPipeline<IFromWarehouseQueryLoader> pipeline, SourcePreviewSize sourcePreviewSize);
    }
}
