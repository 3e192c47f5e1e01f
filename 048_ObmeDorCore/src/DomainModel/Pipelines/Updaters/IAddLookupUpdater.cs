/*
 * Declares adding lookup settings to a step, one at a time or as a batch. Unlike the calculation
 * contract, the target step is given by Guid rather than passed as an IStep.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IAddLookupUpdater
{
    void AddLookup(IPipeline pipeline, Guid stepId, ILookupSettings lookupSettings);
    void AddLookups(IPipeline pipeline, Guid stepId, IEnumerable<ILookupSettings> lookupSettings);
}
