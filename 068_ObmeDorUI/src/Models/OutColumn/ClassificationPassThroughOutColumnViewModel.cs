/*
 * View model for a classification pass-through output column of a pipeline step. The base class
 * receives the column, updaters, snapshotter, step and pipeline. This class only reports its kind
 * and routes display name, database name options and data type changes into the pass-through
 * settings it was given.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.OutColumn;

public sealed class ClassificationPassThroughOutColumnViewModel : StepOutColumnViewModel
{
    private readonly ClassificationPassThroughColumnSettings settings;

    public ClassificationPassThroughOutColumnViewModel(
        ClassificationPassThroughColumnSettings settings,
        IColumn column,
        IChangeColumnStepCascader changeColumnStepCascader,
        IChangeColumnNameUpdater changeColumnNameUpdater,
        IChangeColumnDisplayAndDatabaseNameUpdater columnDisplayAndDatabaseNameUpdater,
        IStepSnapshotter snapshotter,
        IStep step,
        IPipeline pipeline
    )
        : base(
            column,
            changeColumnStepCascader,
            changeColumnNameUpdater,
            columnDisplayAndDatabaseNameUpdater,
            snapshotter,
            step,
            pipeline
        ) => this.settings = settings;

    public override ColumnSettingsType Kind => ColumnSettingsType.ClassificationPassThrough;

    /// <summary>
    /// These overrides write to the settings rather than to the column itself, so the settings
    /// instance passed to the constructor receives each of these three edits.
    /// </summary>
    protected override void SetDisplayName(DisplayName value) => settings.DisplayName = value;

    protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
    {
        settings.DatabaseOptions = options;
    }

    protected override void SetDataTypeInner(DataType dataType) => settings.DataType = dataType;
}
