/*
 * Declares a single Update keyed by a step Guid, with no pipeline argument.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IChangeFilterUpdater
{
    void Update(Guid stepId);
}
