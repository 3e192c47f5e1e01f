/*
 * Declares resetting mappings for a read-only list of column ids at a step given by Guid.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IResetColumnMappingUpdater
{
    void ResetMappings(IPipeline pipeline, Guid stepId, IReadOnlyList<ColumnId> columnIds);
}
