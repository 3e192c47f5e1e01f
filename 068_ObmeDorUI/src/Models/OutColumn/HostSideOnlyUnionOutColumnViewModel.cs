/*
 * Adapts an output column of a host-side-only union for editing. The base StepOutColumnViewModel
 * takes snapshots and cascades changes, and this class stores each edit on the
 * IHostSideOnlyUnionMapping passed in.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.OutColumn;

public sealed class HostSideOnlyUnionOutColumnViewModel(
    IHostSideOnlyUnionMapping unionMapping,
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
    public override ColumnSettingsType Kind => ColumnSettingsType.Union;

    protected override void SetDisplayName(DisplayName value)
    {
        unionMapping.DisplayName = value;
    }

    protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
    {
        unionMapping.DatabaseOptions = options;
    }

    protected override void SetDataTypeInner(DataType dataType)
    {
        // The data type is written straight onto the mapping. The base SetDataType then cascades
        // the change to the steps after this one.
        unionMapping.DataType = dataType;
    }
}
