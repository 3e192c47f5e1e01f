/*
 * Base view model for columns produced by a pipeline step. It turns UI edits of the name, the
 * database name override and the data type into a write on the step's settings, followed by a
 * cascade to later steps. Subclasses supply only the writes, through SetDisplayName,
 * SetDatabaseOptions and SetDataTypeInner, while this class decides which updater runs and when a
 * step snapshot is needed. Whenever a change can alter the database name, the snapshot is taken
 * before the subclass write, so it reflects the step before the edit.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models.OutColumn;

[UsedInTypeScript]
public abstract class StepOutColumnViewModel(
    IColumn column,
    IChangeColumnStepCascader changeColumnStepCascader,
    IChangeColumnNameUpdater changeColumnNameUpdater,
    IChangeColumnDisplayAndDatabaseNameUpdater columnDisplayAndDatabaseNameUpdater,
    IStepSnapshotter snapshotter,
    IStep step,
    IPipeline pipeline) : OutColumnViewModel(pipeline.ColumnDescriptions, step.ColumnNotes, column)
{
    public override string Name
    {
        get { return Column.Name.Display; }
        set
        {
            var displayName = new DisplayName(value);
            // With an overridden database name, a display rename cannot change the database name,
            // so only the display-name updater runs. Otherwise the database name follows the
            // display name, and the combined cascade needs a snapshot.
            if (OverrideDatabaseName)
            {
                SetDisplayName(displayName);
                UpdateAndCascadeDisplayName();
            }
            else
            {
                var snapshot = snapshotter.TakeSnapshot(step);
                SetDisplayName(displayName);
                UpdateAndCascadeDisplayAndDatabaseName(snapshot);
            }
        }
    }

    protected abstract void SetDisplayName(DisplayName value);

    public override string OverriddenDatabaseName
    {
        // Null means the database name is taken from the display name.
        get { return OverrideDatabaseName ? Column.Name.Database : null; }
        set
        {
            var options = DatabaseNameUpdateOptions.CreateForDatabase(new DatabaseName(value));
            var snapshot = snapshotter.TakeSnapshot(step);
            SetDatabaseOptions(options);
            UpdateAndCascadeDatabaseName(snapshot);
        }
    }

    public override bool OverrideDatabaseName
    {
        get { return !Column.Name.ShouldUseDisplayForDatabase; }
        set
        {
            var originalDatabaseName = Column.Name.Database;
            var databaseName = new DatabaseName(Name);
            var newOptions = value
                ? DatabaseNameUpdateOptions.CreateForDatabase(databaseName)
                : DatabaseNameUpdateOptions.CreateForUseDisplay();

            // Chooses the cascade by whether the database name actually changes. Turning the
            // override off for display "Sales" and database "sales_tbl" changes it and needs the
            // snapshot. Toggling when both are "Sales" needs only the general cascade.
            if (originalDatabaseName != databaseName)
            {
                var snapshot = snapshotter.TakeSnapshot(step);
                SetDatabaseOptions(newOptions);
                UpdateAndCascadeDatabaseName(snapshot);
            }
            else
            {
                SetDatabaseOptions(newOptions);
                UpdateAndCascade();
            }
        }
    }

    protected abstract void SetDatabaseOptions(DatabaseNameUpdateOptions options);

    public override DataTypeViewModel DataType
    {
        get { return DataTypeViewModelConverter.ToViewModel(Column.DataType); }
        // Assignments are ignored; data type changes go through SetDataType.
        set { }
    }

    public override void SetDataType(ObmeDor.Core.Relational.DataType dataType)
    {
        SetDataTypeInner(dataType);
        UpdateAndCascade();
    }

    protected abstract void SetDataTypeInner(ObmeDor.Core.Relational.DataType dataType);

    protected void UpdateAndCascade()
    {
        changeColumnStepCascader.CascadeColumnChangesAfterStep(pipeline, step.Id, Column.Id);
    }

    private void UpdateAndCascadeDisplayName()
    {
        changeColumnNameUpdater.UpdateColumnNameFromStep(pipeline, step.Id, Column.Id);
    }

    /// <summary>
    /// Each cascade helper passes a one-element collection holding only this column's id, together
    /// with the owning step's id.
    /// </summary>
    private void UpdateAndCascadeDatabaseName(StepSnapshot stepSnapshot)
    {
        columnDisplayAndDatabaseNameUpdater.CascadeColumnDatabaseNameChanges(
            pipeline,
            step.Id,
            [Column.Id],
            stepSnapshot);
    }

    private void UpdateAndCascadeDisplayAndDatabaseName(StepSnapshot stepSnapshot)
    {
        columnDisplayAndDatabaseNameUpdater.CascadeColumnNameChanges(
            pipeline,
            step.Id,
            [Column.Id],
            stepSnapshot);
    }
}
