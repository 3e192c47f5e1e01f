/*
 * Adapts an output column of a SQL statement step for editing. The base class handles snapshots
 * and cascades, and this class writes into the SqlColumnSettings entry kept for the column in the
 * hydrated SQL statement settings. As with the mapping column view model, an entry is created on
 * demand when the column has none.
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

public sealed class SqlOutColumnViewModel(
    IHydratedSqlStatementSettings sqlStatementSettings,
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
    /// Looks the entry up by Column.Id on every access. A miss adds a new SqlColumnSettings for the
    /// column, so the first edit of a column creates its entry and later reads find it.
    /// </summary>
    private SqlColumnSettings Settings =>
        sqlStatementSettings.GetColumnSettings(Column.Id) is { } settings
            ? settings
            : AddAndReturnDefault();

    public override ColumnSettingsType Kind => ColumnSettingsType.Sql;

    private SqlColumnSettings AddAndReturnDefault()
    {
        var newSettings = new SqlColumnSettings(Column.Id);
        sqlStatementSettings.AddSettings(newSettings);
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
