/*
 * Wraps an output column that a step maps into a common output, and keeps the
 * MappedCommonOutputColumnSetting it was built from. Each edit hook throws NotSupportedException.
 * A rename, a change of database name options or a data type change through this view model
 * therefore fails at the call. Only its Kind and the data held by the base class can be used.
 */
using System;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Shared;
using DataType = ObmeDor.Core.Relational.DataType;

namespace ObmeDor.UI.Models.OutColumn
{
    public class CommonOutputMappedOutColumnViewModel : StepOutColumnViewModel
    {
        private readonly MappedCommonOutputColumnSetting _settings;

        public CommonOutputMappedOutColumnViewModel(MappedCommonOutputColumnSetting settings, 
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

        public override ColumnSettingsType Kind => ColumnSettingsType.CommonOutputMappedColumn;

        protected override void SetDisplayName(DisplayName value)
        {
            // This throws instead of ignoring the edit, so a caller that tries a rename learns
            // that nothing was applied.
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
