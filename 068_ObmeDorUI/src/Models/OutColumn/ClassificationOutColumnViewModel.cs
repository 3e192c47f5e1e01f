/*
 * Binds an output column of a classification step to its ClassificationSettings, so that edits
 * made through the StepOutColumnViewModel base land on settings.ClassificationColumn. The base
 * receives the column, cascader, updaters, snapshotter, step and pipeline, and this class supplies
 * the three edit hooks and its Kind. The display name and the data type can be changed, but
 * database name options are refused with NotSupportedException.
 */
using System;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Shared;
using DataType = ObmeDor.Core.Relational.DataType;

namespace ObmeDor.UI.Models.OutColumn
{
    public sealed class ClassificationOutColumnViewModel : StepOutColumnViewModel
    {
        /// <summary>
        /// Holds the column's name and data type, and both supported edits write into its
        /// ClassificationColumn.
        /// </summary>
        private ClassificationSettings _classificationSettings;

        public ClassificationOutColumnViewModel(
            ClassificationSettings classificationSettings,
            IColumn column,
            IChangeColumnStepCascader changeColumnStepCascader,
            IChangeColumnNameUpdater changeColumnNameUpdater,
            IChangeColumnDisplayAndDatabaseNameUpdater columnDisplayAndDatabaseNameUpdater,
            IStepSnapshotter snapshotter,
            IStep step,
            IPipeline pipeline) 
            : base(column, changeColumnStepCascader, changeColumnNameUpdater, columnDisplayAndDatabaseNameUpdater, snapshotter, step, pipeline)
        {
            _classificationSettings = classificationSettings;
        }

        public override ColumnSettingsType Kind => ColumnSettingsType.ClassificationColumn;

        protected override void SetDisplayName(DisplayName value)
        {
            // Only the display part is passed, with DatabaseOptions set to null, and the returned
            // name replaces the stored one.
            _classificationSettings.ClassificationColumn.Name = _classificationSettings.ClassificationColumn.Name.CloneAndUpdate(new DatabaseObjectNameUpdateOptions {Display = value, DatabaseOptions = null});
        }

        protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
        {
            throw new NotSupportedException();
        }

        protected override void SetDataTypeInner(DataType dataType) => _classificationSettings.ClassificationColumn.DataType = dataType;
    }
}
