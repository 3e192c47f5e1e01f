/*
 * Adapts a measure column produced by an unpivot step for editing. The base StepOutColumnViewModel
 * takes snapshots and cascades, and this class stores each edit in the
 * UnpivotMeasureColumnSettings given to it.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.OutColumn;

public sealed class UnpivotMeasureOutColumnViewModel(
    UnpivotMeasureColumnSettings settings,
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
    public override ColumnSettingsType Kind => ColumnSettingsType.UnpivotMeasureColumn;

    protected override void SetDisplayName(DisplayName value)
    {
        settings.Name = settings.Name.CloneAndSet(value);
    }

    protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
    {
        // The name is replaced with a CloneAndUpdate result whose update options carry only the
        // new database options.
        settings.Name = settings.Name.CloneAndUpdate(
            new DatabaseObjectNameUpdateOptions()
            {
                DatabaseOptions = options
            });
    }

    /// <summary>
    /// The data type goes into DataTypeOverride rather than a DataType property, as in the
    /// calculated column view model.
    /// </summary>
    protected override void SetDataTypeInner(DataType dataType)
    {
        settings.DataTypeOverride = dataType;
    }
}
