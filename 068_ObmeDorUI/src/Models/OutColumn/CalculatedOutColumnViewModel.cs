/*
 * Adapts an output column of a calculation step for editing. The base class handles snapshots and
 * cascades, and this class writes into the hydrated calculation settings. Names are changed by
 * reassigning Name from a clone-and-modify call, while the data type goes into DataTypeOverride
 * rather than a DataType property.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.OutColumn;

public sealed class CalculatedOutColumnViewModel(
    IHydratedCalculationSettings calculatedColumn,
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
    public override ColumnSettingsType Kind => ColumnSettingsType.Calculation;

    protected override void SetDisplayName(DisplayName value)
    {
        calculatedColumn.Name = calculatedColumn.Name.CloneAndSet(value);
    }

    protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
    {
        // The database options are wrapped in a DatabaseObjectNameUpdateOptions with only
        // DatabaseOptions set, because the name is changed through CloneAndUpdate rather than by
        // setting a property on the settings.
        calculatedColumn.Name = calculatedColumn.Name.CloneAndUpdate(new DatabaseObjectNameUpdateOptions()
        {
            DatabaseOptions = options,
        });
    }

    protected override void SetDataTypeInner(DataType dataType)
    {
        calculatedColumn.DataTypeOverride = dataType;
    }
}
