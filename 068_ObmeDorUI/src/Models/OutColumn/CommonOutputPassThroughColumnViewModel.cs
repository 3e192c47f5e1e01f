/*
 * Represents a common-output column of the pass-through kind. It needs no settings object, so the
 * constructor only forwards its dependencies to StepOutColumnViewModel. All three edit hooks throw
 * NotSupportedException, which keeps the display name, database name options and data type fixed
 * from this view model's side.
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
    public class CommonOutputPassThroughColumnViewModel : StepOutColumnViewModel
    {
        public CommonOutputPassThroughColumnViewModel(IColumn column, 
            IChangeColumnStepCascader changeColumnStepCascader, 
            IChangeColumnNameUpdater changeColumnNameUpdater, IChangeColumnDisplayAndDatabaseNameUpdater columnDisplayAndDatabaseNameUpdater, IStepSnapshotter snapshotter, IStep step, IPipeline pipeline) : base(column, changeColumnStepCascader, changeColumnNameUpdater, columnDisplayAndDatabaseNameUpdater, snapshotter, step, pipeline)
        {
        }

        /// <summary>
        /// Callers use this Kind to tell this read-only column apart from the mapped and unmapped
        /// common-output variants.
        /// </summary>
        public override ColumnSettingsType Kind => ColumnSettingsType.CommonOutputPassThroughColumn;

        protected override void SetDisplayName(DisplayName value)
        {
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
