/*
 * Declares deleting a step, identified by Guid, from a pipeline.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IDeleteStepUpdater
{
    void DeleteStep(IPipeline pipeline, Guid stepId);
}
