/*
 * Builds a new HistoryStepState from an id, a name and the previous step.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IHistoryStepFactory
    {
        HistoryStepState Create(Guid newStepId, string name, IStep previousStep);
    }
}
