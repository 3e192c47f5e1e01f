/*
 * Represents a passthrough output column. It keeps no settings and forwards all its dependencies
 * to StepOutColumnViewModel. Each of the three edit hooks throws NotSupportedException, so the
 * display name, database name options and data type can be read but not changed through this view
 * model.
 */
using System;
using ObmeDor.UI.Models.Shared;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using DataType = ObmeDor.Core.Relational.DataType;

namespace ObmeDor.UI.Models.OutColumn
{
    public sealed class PassthroughColumnViewModel : StepOutColumnViewModel
    {
        public PassthroughColumnViewModel(
            IColumn column,
            IChangeColumnStepCascader changeColumnStepCascader,
            IChangeColumnNameUpdater changeColumnNameUpdater,
            IChangeColumnDisplayAndDatabaseNameUpdater columnDisplayAndDatabaseNameUpdater,
            IStepSnapshotter snapshotter,
            IStep step,
            IPipeline pipeline) : base(column, changeColumnStepCascader, changeColumnNameUpdater, columnDisplayAndDatabaseNameUpdater, snapshotter, step, pipeline)
        {
        }

        /// <summary>
        /// Callers can check for Passthrough before offering an edit, because every setter here
        /// throws.
        /// </summary>
        public override ColumnSettingsType Kind => ColumnSettingsType.Passthrough;

        protected override void SetDisplayName(DisplayName value)
        {
            // This throws instead of doing nothing, unlike
            // ForecastingPredictionTimestampColumnViewModel, whose hooks are empty.
            throw new NotSupportedException();
        }

        protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
        {
            throw new NotSupportedException();
        }

        protected override void SetDataTypeInner(DataType dataType)
        {
            throw new NotSupportedException();
        }
    }
}
