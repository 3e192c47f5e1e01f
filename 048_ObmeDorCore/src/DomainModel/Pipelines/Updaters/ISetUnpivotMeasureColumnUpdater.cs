/*
 * Declares setting the measure column settings for a column id on an unpivot step. Like adding a
 * measure, it takes no pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ISetUnpivotMeasureColumnUpdater
{
    void SetMeasureColumn(IUnpivotStep unpivotStep, ColumnId columnId, UnpivotMeasureColumnSettings measureColumn);
}
