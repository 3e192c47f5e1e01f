/*
 * Connects a history revision date output column to its HistoryRevisionDateColumnSettings. The
 * display name and database name options are written into settings.Name, while a data type change
 * throws NotSupportedException. The constructor forwards the column, cascader, updaters,
 * snapshotter, step and pipeline to StepOutColumnViewModel and keeps only the settings. Kind is
 * reported as HistoryRevision, as in the other history out-column view models.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Shared;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using DataType = ObmeDor.Core.Relational.DataType;

namespace ObmeDor.UI.Models.OutColumn
{
    [UsedInTypeScript]
    public sealed class HistoryRevisionDateOutColumnViewModel : StepOutColumnViewModel
    {
        private HistoryRevisionDateColumnSettings _settings;

        public HistoryRevisionDateOutColumnViewModel(
            HistoryRevisionDateColumnSettings settings,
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
            // CloneAndSet receives only the display name, and its result is assigned back to
            // settings.Name.
            _settings.Name = _settings.Name.CloneAndSet(value);
        }

        protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
        {
            _settings.Name = _settings.Name.CloneAndUpdate(new DatabaseObjectNameUpdateOptions(){DatabaseOptions = options});
        }

        protected override void SetDataTypeInner(DataType dataType)
        {
            // The data type of this column cannot be changed here, so a change request fails at
            // this point instead of being dropped without notice.
            throw new NotSupportedException();
        }
    }
}
