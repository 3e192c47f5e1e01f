/*
 * Connects a history revision output column to settings reached through
 * ICreatingOutputHistoryColumnSettings, so any settings type that implements that interface can
 * back it. Renames, database name option changes and data type changes all write into the settings
 * object. Name is rebuilt from its current value, and DataType is assigned directly. Kind is
 * HistoryRevision.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Shared;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using DataType = ObmeDor.Core.Relational.DataType;

namespace ObmeDor.UI.Models.OutColumn
{
    [UsedInTypeScript]
    public sealed class HistoryRevisionOutColumnViewModel : StepOutColumnViewModel
    {
        /// <summary>
        /// This field is typed as the interface, so the hooks rely only on its Name and DataType
        /// members.
        /// </summary>
        private ICreatingOutputHistoryColumnSettings _settings;

        public HistoryRevisionOutColumnViewModel(
            ICreatingOutputHistoryColumnSettings settings,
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
            _settings.Name = _settings.Name.CloneAndSet(value);
        }

        protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
        {
            // Only DatabaseOptions is filled in, so the display part of the update options stays
            // at its default, and the returned name replaces settings.Name.
            _settings.Name = _settings.Name.CloneAndUpdate(new DatabaseObjectNameUpdateOptions{DatabaseOptions = options});
        }

        protected override void SetDataTypeInner(DataType dataType)
        {
            _settings.DataType = dataType;
        }
    }
}
