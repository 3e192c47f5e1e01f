/*
 * Declares restoring keys for a sequence of column ids in a pipeline; the method name scopes this
 * to single-step pipelines.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IRestoreAdditionalWarehouseKeyUpdater
{
    void RestoreKeysFromLoaderIfSingleStepPipeline(IPipeline pipeline, IEnumerable<ColumnId> columnIds);
}
