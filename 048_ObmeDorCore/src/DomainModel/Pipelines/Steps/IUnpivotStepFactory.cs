/*
 * Builds a new UnpivotStepState from an id, a name and the previous step.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IUnpivotStepFactory
    {
        UnpivotStepState CreateUnpivotStep(Guid newStepId, string name, IStep previousStep);
    }
}
