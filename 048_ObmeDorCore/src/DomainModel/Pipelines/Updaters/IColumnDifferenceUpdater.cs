/*
 * Declares an update driven by the previous staging column ids; the pipeline is the second
 * argument, not the first.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IColumnDifferenceUpdater
{
    void Update(IEnumerable<ColumnId> previousStagingColumnIds, IPipeline pipeline);
}
