/*
 * Adapts a pass-through column of an unpivot step for editing. The base class takes snapshots and
 * cascades, and this class writes the display name, database options and data type straight onto
 * the UnpivotPassThroughColumnSettings passed in. It does not use the clone-and-set pattern that
 * the measure and pivot columns use for names.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.OutColumn;

public sealed class UnpivotPassThroughOutColumnViewModel(
    UnpivotPassThroughColumnSettings settings,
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
    public override ColumnSettingsType Kind => ColumnSettingsType.UnpivotPassThrough;

    protected override void SetDisplayName(DisplayName value)
    {
        settings.DisplayName = value;
    }

    protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
    {
        settings.DatabaseOptions = options;
    }

    /// <summary>
    /// The base SetDataType calls this and then cascades the change after this step, so only the
    /// store happens here.
    /// </summary>
    protected override void SetDataTypeInner(DataType dataType)
    {
        settings.DataType = dataType;
    }
}
