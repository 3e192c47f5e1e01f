/*
 * Builds a new UnionStepState from an id, a name and the previous step.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IUnionStepFactory
    {
        UnionStepState CreateStep(Guid newStepId, string name, IStep previousStep);
    }
}
