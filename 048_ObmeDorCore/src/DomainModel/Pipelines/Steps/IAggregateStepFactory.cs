/*
 * Builds a new AggregateStepState from an id, a name and the previous step.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IAggregateStepFactory
    {
        AggregateStepState CreateAggregateStep(Guid newStepId, string name, IStep previousStep);
    }
}
