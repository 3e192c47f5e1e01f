/*
 * Connects a history-compensating output column to its HistoryCompensatingColumnSettings, so edits
 * from the StepOutColumnViewModel base write straight into that settings object. All three hooks
 * are supported. A display name change and a database name options change each rebuild
 * settings.Name, and a data type change is assigned to settings.DataType. The reported Kind is
 * HistoryRevision, the same value that the revision, revision-date and snapshot-date view models
 * return.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Shared;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using DataType = ObmeDor.Core.Relational.DataType;

namespace ObmeDor.UI.Models.OutColumn
{
    [UsedInTypeScript]
    public sealed class HistoryCompensatingOutColumnViewModel : StepOutColumnViewModel
    {
        private HistoryCompensatingColumnSettings _settings;

        public HistoryCompensatingOutColumnViewModel(
            HistoryCompensatingColumnSettings settings,
            IColumn column,
            IChangeColumnStepCascader changeColumnStepCascader,
            IChangeColumnNameUpdater changeColumnNameUpdater,
            IChangeColumnDisplayAndDatabaseNameUpdater columnDisplayAndDatabaseNameUpdater,
            IStepSnapshotter snapshotter,
            IStep step,
            IPipeline pipeline) : base(column, changeColumnStepCascader, changeColumnNameUpdater, columnDisplayAndDatabaseNameUpdater, snapshotter, step, pipeline)
        {
            _settings = settings;
        }

        public override ColumnSettingsType Kind => ColumnSettingsType.HistoryRevision;

        protected override void SetDisplayName(DisplayName value)
        {
            // The returned name replaces the stored one, so the settings hold the new display name
            // afterwards.
            _settings.Name = _settings.Name.CloneAndSet(value);
        }

        protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
        {
            // Only DatabaseOptions is set in the update options, and Display stays at its default.
            _settings.Name = _settings.Name.CloneAndUpdate(new DatabaseObjectNameUpdateOptions(){DatabaseOptions = options});
        }

        protected override void SetDataTypeInner(DataType dataType)
        {
            _settings.DataType = dataType;
        }
    }
}
