/*
 * Creates a validation job that runs schema refresh preview rules for a pipeline whose loader is a
 * warehouse query loader.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

namespace ObmeDor.Core.DomainModel.Validation;

public interface IFromWarehouseQueryPreviewForSchemaRefreshValidationFactory
{
    IValidationJob<IFromWarehouseQueryLoaderSchemaRefreshPreviewRuleSet> CreateValidationJob(
        IPipeline<IFromWarehouseQueryLoader> pipeline
    );
}
