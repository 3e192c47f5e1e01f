/*
 * Declares removing columns, given as a read-only list of ids, either from a pipeline's initial
 * step or from a step given by Guid.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IRemoveColumnsCascader
{
    void RemoveFromInitialStep(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds);
    void RemoveFromStep(IPipeline pipeline, Guid stepId, IReadOnlyList<ColumnId> columnIds);
}
