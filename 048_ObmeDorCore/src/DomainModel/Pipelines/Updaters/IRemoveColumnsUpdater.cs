/*
 * Declares removing a sequence of column ids from a step, given by Guid, in a pipeline.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IRemoveColumnsUpdater
{
    void RemoveColumns(IPipeline pipeline, Guid stepId, IEnumerable<ColumnId> columnIds);
}
