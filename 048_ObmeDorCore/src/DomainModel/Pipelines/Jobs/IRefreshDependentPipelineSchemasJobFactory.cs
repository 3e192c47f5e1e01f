/*
 * Creates a dependent schema refresh job from a read-only list of modified pipelines and their
 * dependents.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using System.Collections.Generic;

    public interface IRefreshDependentPipelineSchemasJobFactory
    {
        RefreshDependentPipelineSchemasJob CreateJob(IReadOnlyList<PipelineWithDependents> modifiedPipelines);
    }
}
