/*
 * Pairs a loader-source rule-set validation job with a schema refresh job under one pipeline job,
 * exposing both parts to callers.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Loader;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public interface IValidatingRefreshPipelineInputSchemaJob : IPipelineJob
{
    IValidationJob<LoaderSourceRuleSet> ValidationJob { get; }
    IRefreshPipelineInputSchemaJob RefreshSchemaJob { get; }
}
