/*
 * Connects a history snapshot date output column to IHistorySnapshotDateColumnSettings. A display
 * name change and a database name options change rebuild settings.Name from its current value, and
 * a data type change throws NotSupportedException. The constructor stores the settings and hands
 * every other dependency to StepOutColumnViewModel. It mirrors
 * HistoryRevisionDateOutColumnViewModel but works against an interface, and its Kind is also
 * HistoryRevision.
 */
using System;
using ObmeDor.UI.Models.Shared;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using DataType = ObmeDor.Core.Relational.DataType;

namespace ObmeDor.UI.Models.OutColumn
{
    public sealed class HistorySnapshotDateOutColumnViewModel : StepOutColumnViewModel
    {
        /// <summary>
        /// This field is typed as the interface, so any settings class that exposes a writable Name
        /// can back this view model.
        /// </summary>
        private IHistorySnapshotDateColumnSettings _settings;

        public HistorySnapshotDateOutColumnViewModel(
            IHistorySnapshotDateColumnSettings settings,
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
            _settings.Name = _settings.Name.CloneAndUpdate(new DatabaseObjectNameUpdateOptions{DatabaseOptions = options});
        }

        protected override void SetDataTypeInner(DataType dataType)
        {
            // Snapshot date columns keep their data type, so a request to change it fails here
            // instead of being ignored.
            throw new NotSupportedException();
        }
    }
}
