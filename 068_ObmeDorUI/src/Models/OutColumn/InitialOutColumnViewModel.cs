/*
 * Lets the user edit a column produced at the start of a pipeline, recording each edit as a loader
 * column override rather than writing it into a step's transform settings. Each setter builds a
 * LoaderColumnUpdateOptions, stores it with overridesManager.SetOverride keyed by the column id,
 * and then asks a pipeline-wide updater to propagate it. Changes that can alter the database name
 * take a step snapshot before the override is stored. The flow mirrors StepOutColumnViewModel, but
 * the cascades use the ...InPipeline methods, which take no step id.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models.OutColumn;

/// <summary>
/// Column notes come from the injected IColumnNotes, unlike StepOutColumnViewModel, which uses
/// step.ColumnNotes.
/// </summary>
public class InitialOutColumnViewModel(
    IStep step,
    IPipeline pipeline,
    IColumnNotes columnNotes,
    IOverridesManager overridesManager,
    IColumn column,
    IChangeColumnStepCascader changeColumnStepCascader,
    IChangeColumnNameUpdater changeColumnNameUpdater,
    IChangeColumnDisplayAndDatabaseNameUpdater columnDisplayAndDatabaseNameUpdater,
    IStepSnapshotter snapshotter) : OutColumnViewModel(pipeline.ColumnDescriptions, columnNotes, column)
{
    public override string Name
    {
        get { return Column.Name.Display; }
        set
        {
            var columnUpdateOptions = new LoaderColumnUpdateOptions()
            {
                NameUpdateOptions = Column.Name.CloneAndSet(new DisplayName(value))
            };
            // When the database name is overridden, a display rename leaves it alone, so only the
            // name updater runs. Otherwise the database name follows the display name, and both
            // are cascaded with a snapshot.
            if (OverrideDatabaseName)
            {
                UpdateAndCascadeDisplayName(columnUpdateOptions);
            }
            else
            {
                UpdateAndCascadeDisplayAndDatabaseName(columnUpdateOptions);
            }
        }
    }

    public override string OverriddenDatabaseName
    {
        // Returns null when the database name follows the display name, so no override is shown.
        get { return OverrideDatabaseName ? Column.Name.Database : null; }
        set
        {
            var columnUpdateOptions = new LoaderColumnUpdateOptions()
            {
                NameUpdateOptions = Column.Name.CloneAndSet(new DatabaseName(value))
            };
            UpdateAndCascadeDatabaseName(columnUpdateOptions);
        }
    }

    public override bool OverrideDatabaseName
    {
        get { return !Column.Name.ShouldUseDisplayForDatabase; }
        set
        {
            var originalDatabaseName = Column.Name.Database;
            var databaseName = new DatabaseName(Name);
            var newOptions = new DatabaseObjectNameUpdateOptions()
            {
                DatabaseOptions = value
                    ? DatabaseNameUpdateOptions.CreateForDatabase(databaseName)
                    : DatabaseNameUpdateOptions.CreateForUseDisplay()
            };
            var updateOptions = new LoaderColumnUpdateOptions()
            {
                NameUpdateOptions = Column.Name.CloneAndUpdate(newOptions)
            };
            // Compares the current database name with the display name. For display "Sales" with
            // database "Sales", toggling only flips the flag and takes the general cascade. For
            // display "Sales" with overridden database "sales_tbl", turning the override off
            // changes the database name to "Sales", which needs the snapshot-based cascade.
            if (originalDatabaseName != databaseName)
            {
                UpdateAndCascadeDatabaseName(updateOptions);
            }
            else
            {
                UpdateAndCascade(updateOptions);
            }
        }
    }

    public override DataTypeViewModel DataType
    {
        get { return DataTypeViewModelConverter.ToViewModel(Column.DataType); }
        // Assignments are ignored; data type edits go through SetDataType.
        set { }
    }

    public override void SetDataType(ObmeDor.Core.Relational.DataType dataType)
    {
        var columnUpdateOptions = new LoaderColumnUpdateOptions(dataType);
        UpdateAndCascade(columnUpdateOptions);
    }

    public override ColumnSettingsType Kind => ColumnSettingsType.Mapping;

    private void UpdateAndCascade(LoaderColumnUpdateOptions columnUpdateOptions)
    {
        overridesManager.SetOverride(Column.Id, columnUpdateOptions);
        changeColumnStepCascader.CascadeColumnChangesInPipeline(pipeline, Column.Id);
    }

    private void UpdateAndCascadeDisplayName(LoaderColumnUpdateOptions columnUpdateOptions)
    {
        overridesManager.SetOverride(Column.Id, columnUpdateOptions);
        changeColumnNameUpdater.UpdateColumnNameInPipeline(pipeline, Column.Id);
    }

    private void UpdateAndCascadeDatabaseName(LoaderColumnUpdateOptions columnUpdateOptions)
    {
        // The snapshot is taken before SetOverride, so it records the step as it stood before the
        // rename.
        var snapshot = snapshotter.TakeSnapshot(step);
        overridesManager.SetOverride(Column.Id, columnUpdateOptions);
        columnDisplayAndDatabaseNameUpdater.CascadeColumnDatabaseNameChangesInPipeline(
            pipeline,
            [Column.Id],
            snapshot);
    }

    private void UpdateAndCascadeDisplayAndDatabaseName(LoaderColumnUpdateOptions columnUpdateOptions)
    {
        var snapshot = snapshotter.TakeSnapshot(step);
        overridesManager.SetOverride(Column.Id, columnUpdateOptions);
        columnDisplayAndDatabaseNameUpdater.CascadeColumnNameChangesInPipeline(
            pipeline,
            [Column.Id],
            snapshot);
    }
}
