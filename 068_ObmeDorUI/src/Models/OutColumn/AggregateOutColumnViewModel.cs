/*
 * Adapts an output column of an aggregation step for editing. The base StepOutColumnViewModel
 * takes snapshots and cascades changes, and this class supplies the three writes into the
 * AggregationColumnSettings captured from the constructor. The base setters call these overrides
 * and then cascade, so each override only stores a value.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.OutColumn;

[UsedInTypeScript]
public sealed class AggregateOutColumnViewModel(
    AggregationColumnSettings aggregation,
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
    /// <summary>
    /// Read from the aggregation settings on every access, so it follows later changes to that
    /// object.
    /// </summary>
    public ColumnAggregationType ColumnAggregationType => aggregation.ColumnAggregationType;

    public override ColumnSettingsType Kind => ColumnSettingsType.Aggregation;

    protected override void SetDisplayName(DisplayName value)
    {
        aggregation.DisplayName = value;
    }

    protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
    {
        aggregation.DatabaseOptions = options;
    }

    protected override void SetDataTypeInner(DataType dataType)
    {
        aggregation.DataType = dataType;
    }
}
