/*
 * Declares setting and changing which columns a pipeline with a column-selection loader uses, with
 * the selection before the pipeline in each signature. Two methods take the full set of selected
 * ids. The second UpdateColumnSelection takes an IColumnSelectionChanges instead.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IChangeColumnSelectionUpdater
{
    void SetInitialColumnSelection(IEnumerable<ColumnId> selectedColumns, IPipeline<ILoaderWithColumnSelection> pipeline);

    void UpdateColumnSelection(IEnumerable<ColumnId> selectedColumns, IPipeline<ILoaderWithColumnSelection> pipeline);

    void UpdateColumnSelection(IColumnSelectionChanges changes, IPipeline<ILoaderWithColumnSelection> pipeline);
}
