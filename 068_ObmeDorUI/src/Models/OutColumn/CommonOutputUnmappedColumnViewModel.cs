/*
 * Represents a common-output column that reports CommonOutputUnmappedColumn. Like the pass-through
 * variant, it takes no settings object and forwards every dependency unchanged to
 * StepOutColumnViewModel. Its display name, database name options and data type cannot be edited
 * here, because each of the three hooks throws NotSupportedException instead of writing anywhere.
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
    public class CommonOutputUnmappedColumnViewModel : StepOutColumnViewModel
    {
        public CommonOutputUnmappedColumnViewModel(IColumn column, 
            IChangeColumnStepCascader changeColumnStepCascader, 
            IChangeColumnNameUpdater changeColumnNameUpdater, 
            IChangeColumnDisplayAndDatabaseNameUpdater columnDisplayAndDatabaseNameUpdater, 
            IStepSnapshotter snapshotter, 
            IStep step,
            IPipeline pipeline
            ) : base(column, changeColumnStepCascader, changeColumnNameUpdater, columnDisplayAndDatabaseNameUpdater, snapshotter, step, pipeline)
        {
        }

        /// <summary>
        /// This is the only member that differs from CommonOutputPassThroughColumnViewModel, whose
        /// constructor and hooks are the same.
        /// </summary>
        public override ColumnSettingsType Kind => ColumnSettingsType.CommonOutputUnmappedColumn;

        protected override void SetDisplayName(DisplayName value)
        {
            // Throwing makes a rename attempt fail at the call instead of seeming to succeed.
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
