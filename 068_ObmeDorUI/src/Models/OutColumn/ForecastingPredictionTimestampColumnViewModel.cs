/*
 * Represents a column of the ForecastingPredictionTimestampColumn kind, with no settings object of
 * its own. Its constructor only forwards dependencies to StepOutColumnViewModel. Unlike the
 * read-only common-output view models, its three edit hooks are empty. A rename, a database
 * options change or a data type change is therefore accepted without error and writes nothing from
 * this class.
 */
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
    public sealed class ForecastingPredictionTimestampColumnViewModel : StepOutColumnViewModel
    {
        public ForecastingPredictionTimestampColumnViewModel(
            IColumn column, 
            IChangeColumnStepCascader changeColumnStepCascader, 
            IChangeColumnNameUpdater changeColumnNameUpdater,
            IChangeColumnDisplayAndDatabaseNameUpdater columnDisplayAndDatabaseNameUpdater,
            IStepSnapshotter snapshotter,
            IStep step,
            IPipeline pipeline) 
            : base(column, changeColumnStepCascader, changeColumnNameUpdater, columnDisplayAndDatabaseNameUpdater, snapshotter, step, pipeline)
        {
        }

        public override ColumnSettingsType Kind => ColumnSettingsType.ForecastingPredictionTimestampColumn;                
        /// <summary>
        /// An empty body means callers get no exception, and no settings object is changed here.
        /// </summary>
        protected override void SetDisplayName(DisplayName value)
        {            
        }

        protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
        {          
        }

        protected override void SetDataTypeInner(DataType dataType)
        {
        }
    }
}
