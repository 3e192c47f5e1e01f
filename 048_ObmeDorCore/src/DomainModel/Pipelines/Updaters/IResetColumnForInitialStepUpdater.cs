/*
 * Declares removing loader overrides for a read-only list of column ids in a pipeline.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IResetColumnForInitialStepUpdater
{
    void RemoveLoaderOverrides(IPipeline pipeline, IReadOnlyList<ColumnId> columnIds);
}
