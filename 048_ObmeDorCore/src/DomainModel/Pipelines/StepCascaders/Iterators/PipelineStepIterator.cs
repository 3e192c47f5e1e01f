/*
 * Yields every step of the pipeline, seeding the walk with the loader's staging schema.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;

internal class PipelineStepIterator : IStepIterator
{
    private IPipeline _pipeline;

    public PipelineStepIterator(IPipeline pipeline)
    {
        _pipeline = pipeline;
    }

    /// <summary>
    /// Read on each access from the pipeline's loader, not cached.
    /// </summary>
    public IPipelineTableSchema PreviousStepSchema => _pipeline.Loader.StagingSchema;

    public IEnumerable<IStep> Steps => _pipeline.Steps;
}
