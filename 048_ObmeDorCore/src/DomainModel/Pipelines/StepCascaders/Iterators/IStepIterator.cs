/*
 * Exposes a sequence of steps together with the schema named as the previous step's.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.Iterators
{
    public interface IStepIterator
    {
        IPipelineTableSchema PreviousStepSchema { get; }
        IEnumerable<IStep> Steps { get; }
    }
}
