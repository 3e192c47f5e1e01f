/*
 * Builds a new IStepState from an id, a name and the previous step.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IStepFactory
    {
        IStepState CreateStep(Guid newStepId, string name, IStep previousStep);
    }
}
