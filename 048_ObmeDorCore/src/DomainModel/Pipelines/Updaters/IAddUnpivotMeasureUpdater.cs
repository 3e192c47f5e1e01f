/*
 * Declares adding a measure to an unpivot step from a column id and a name. It takes no pipeline
 * argument.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IAddUnpivotMeasureUpdater
{
    void AddUnpivotMeasure(IUnpivotStep unpivotStep, ColumnId measureColumnId, string measureName);
}
