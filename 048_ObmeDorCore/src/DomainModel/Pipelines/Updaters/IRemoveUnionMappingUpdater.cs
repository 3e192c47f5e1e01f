/*
 * Declares removing one union mapping from the union step, given by Guid, in a pipeline.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IRemoveUnionMappingUpdater
{
    void RemoveUnionMapping(IPipeline pipeline, Guid unionStepId, IUnionMapping unionMapping);
}
