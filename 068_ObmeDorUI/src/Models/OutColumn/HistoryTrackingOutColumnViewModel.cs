/*
 * Backs a history-tracking output column that is configured by HistoryColumnSettings and reports
 * its Kind as HistoryTracking. It fills the StepOutColumnViewModel write hooks so that a new
 * display name, database naming options or data type is assigned straight onto the settings
 * object. The tracking type is read back from those same settings. The other collaborators go
 * unchanged to the base constructor.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.OutColumn
{
    [UsedInTypeScript]
    public sealed class HistoryTrackingOutColumnViewModel : StepOutColumnViewModel
    {
        public HistoryTrackingOutColumnViewModel(
            HistoryColumnSettings settings,
            IColumn column,
            IChangeColumnStepCascader changeColumnStepCascader,
            IChangeColumnNameUpdater changeColumnNameUpdater,
            IChangeColumnDisplayAndDatabaseNameUpdater columnDisplayAndDatabaseNameUpdater,
            IStepSnapshotter snapshotter, 
            IStep step,
            IPipeline pipeline)
            :
            base(column, changeColumnStepCascader, changeColumnNameUpdater, columnDisplayAndDatabaseNameUpdater, snapshotter, step, pipeline)
        {
            _settings = settings;
        }
        
        public override ColumnSettingsType Kind => ColumnSettingsType.HistoryTracking;

        /// <summary>
        /// The kind of history column this is.
        /// </summary>
        public ColumnTrackingType ColumnTrackingType => _settings.ColumnTrackingType;

        /// <summary>
        /// Assigns onto the settings given to the constructor rather than onto the column passed to
        /// the base.
        /// </summary>
        protected override void SetDisplayName(DisplayName value) => _settings.DisplayName = value;
        protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options) => _settings.DatabaseOptions = options;
        protected override void SetDataTypeInner(DataType dataType) => _settings.DataType = dataType;
        
        /// <summary>
        /// Source of ColumnTrackingType and target of all three write hooks; it is set once, in the
        /// constructor.
        /// </summary>
        private HistoryColumnSettings _settings;
    }
}
