/*
 * Builds a new MappingStepState from an id, a name and the previous step.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IMappingStepFactory
    {
        MappingStepState CreateStep(Guid newStepId, string name, IStep previousStep);
    }
}
