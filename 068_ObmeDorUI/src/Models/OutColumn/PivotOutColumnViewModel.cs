/*
 * Adapts a column produced by a pivot step for editing. The base StepOutColumnViewModel takes
 * snapshots and cascades, and this class stores each edit in the UnpivotPivotColumnSettings passed
 * in. Names are changed by reassigning Name from CloneAndSet or CloneAndUpdate, and the data type
 * is set directly.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.OutColumn;

public sealed class PivotOutColumnViewModel(
    UnpivotPivotColumnSettings settings,
    IColumn column,
    IChangeColumnStepCascader changeColumnStepCascader,
    IChangeColumnNameUpdater changeColumnNameUpdater,
    IChangeColumnDisplayAndDatabaseNameUpdater columnDisplayAndDatabaseNameUpdater,
    IStepSnapshotter snapshotter,
    IStep step,
    IPipeline pipeline) : StepOutColumnViewModel(column,
    changeColumnStepCascader,
    changeColumnNameUpdater,
    columnDisplayAndDatabaseNameUpdater,
    snapshotter,
    step,
    pipeline)
{
    public override ColumnSettingsType Kind => ColumnSettingsType.UnpivotPivotColumn;

    protected override void SetDisplayName(DisplayName value)
    {
        settings.Name = settings.Name.CloneAndSet(value);
    }

    protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
    {
        // Only DatabaseOptions is filled in, because this path changes how the database name is
        // chosen rather than the display name.
        settings.Name = settings.Name.CloneAndUpdate(
            new DatabaseObjectNameUpdateOptions()
            {
                DatabaseOptions = options
            });
    }

    protected override void SetDataTypeInner(DataType dataType)
    {
        settings.DataType = dataType;
    }
}
