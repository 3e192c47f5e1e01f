/*
 * Yields only the steps after a given step, seeding the walk with that step's own schema.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators;

internal class StepsAfterStepIterator : IStepIterator
{
    private IPipeline _pipeline;
    private IStep _step;

    public StepsAfterStepIterator(IPipeline pipeline, IStep step)
    {
        _pipeline = pipeline;
        _step = step;
    }

    /// <summary>
    /// The given step's GetSchema result is what the first following step sees as its input.
    /// </summary>
    public IPipelineTableSchema PreviousStepSchema => _step.GetSchema();

    /// <summary>
    /// Drops steps until one Equals the given step, then drops that step too. With steps [A, B, C]
    /// and step B this yields [C]. If B is last or not found, it yields nothing.
    /// </summary>
    public IEnumerable<IStep> Steps => _pipeline.Steps.SkipWhile(s => !s.Equals(_step)).Skip(1);
}
