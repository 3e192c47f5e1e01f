/*
 * Declares a job that exposes two inner jobs: a validating preview of pipeline steps and a
 * profiling job for one step column.
 */
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewAndProfileStepColumnJob : IJob
    {
        IValidatingPreviewJob<IPipelineStepPreviewRuleSet, IPreviewPipelineStepJob> PreviewStepsJob { get; }
        IProfileStepColumnJob ProfileColumnJob { get; }
    }
}
