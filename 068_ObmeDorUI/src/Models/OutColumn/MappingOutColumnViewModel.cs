/*
 * Adapts an output column of a column mapping step for editing. The base class takes snapshots and
 * cascades, and this class writes the display name, database options and data type into the
 * column's MappingColumnSettings entry. Entries are created lazily, so a column with no entry gets
 * one on its first edit.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.OutColumn;

public sealed class MappingOutColumnViewModel(
    ColumnMappingTransformSettings settings,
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
    /// Each read looks the entry up by Column.Id. If none exists, a default entry is created and
    /// added to the transform settings, so reading this property can change those settings.
    /// </summary>
    private MappingColumnSettings Settings =>
        settings.GetColumnSettings(Column.Id) is { } templateSettings
            ? templateSettings
            : AddAndReturnDefault();

    public override ColumnSettingsType Kind => ColumnSettingsType.Mapping;

    private MappingColumnSettings AddAndReturnDefault()
    {
        var newSettings = new MappingColumnSettings(Column.Id);
        settings.AddSettings(newSettings);
        return newSettings;
    }

    protected override void SetDisplayName(DisplayName value)
    {
        Settings.DisplayName = value;
    }

    protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
    {
        Settings.DatabaseOptions = options;
    }

    protected override void SetDataTypeInner(DataType dataType)
    {
        Settings.DataType = dataType;
    }
}
