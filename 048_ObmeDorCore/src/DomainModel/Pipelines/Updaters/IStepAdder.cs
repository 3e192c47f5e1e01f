/*
 * Declares adding a named step, built by a step factory under a caller-chosen id, after a previous
 * step.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface IStepAdder
    {
        void AddStep(IPipeline pipeline, Guid previousStepId, IStepFactory stepFactory, Guid newStepId, string name);
    }
}
