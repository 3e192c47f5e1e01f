/*
 * Declares unmapping a read-only list of relational column ids from a single step.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface IUnmapColumnsUpdater
    {
        void UnmapColumns(IStep step, IReadOnlyList<Relational.ColumnId> columnIds);
    }
}
