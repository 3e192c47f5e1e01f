/*
 * Declares creating a validating preview job for one pipeline step at a given source preview size,
 * with a processed-data flag and a read-only list of extra pipeline dependencies.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IValidatingPreviewPipelineStepJobFactory
    {
        IValidatingPreviewJob<IPipelineStepPreviewRuleSet, IPreviewPipelineStepJob> CreateJob(
            IPipeline pipeline, 
            IStep step, 
            SourcePreviewSize sourcePreviewSize,
            bool useProcessedDataIfAvailable,
            IReadOnlyList<IPipelineReference> extraDependencies);
    }
}
