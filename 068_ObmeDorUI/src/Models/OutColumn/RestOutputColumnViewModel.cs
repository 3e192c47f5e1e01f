/*
 * Edits an output column of a REST step by finding its mapping among the outputs that
 * IRestSchemaProvider returns for the step's RestSettings. Display name and database name option
 * changes are written to the matched mapping's StepOutputColumn.Name. Data type changes are
 * accepted and ignored. The mapping is looked up again on each edit, so each edit uses what the
 * provider returns at the time of the call rather than a result taken at construction.
 */
using System.Linq;
using ObmeDor.UI.Models.Shared;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using DataType = ObmeDor.Core.Relational.DataType;

namespace ObmeDor.UI.Models.OutColumn
{
    public sealed class RestOutputColumnViewModel : StepOutColumnViewModel
    {
        private RestSettings _settings;
        private IRestSchemaProvider _schemaProvider;

        public RestOutputColumnViewModel(
            RestSettings settings,
            IRestSchemaProvider schemaProvider,
            IColumn column,
            IChangeColumnStepCascader changeColumnStepCascader,
            IChangeColumnNameUpdater changeColumnNameUpdater,
            IChangeColumnDisplayAndDatabaseNameUpdater columnDisplayAndDatabaseNameUpdater,
            IStepSnapshotter snapshotter,
            IStep step,
            IPipeline pipeline) : base(column, changeColumnStepCascader, changeColumnNameUpdater, columnDisplayAndDatabaseNameUpdater, snapshotter, step, pipeline)
        {
            _settings = settings;
            _schemaProvider = schemaProvider;
        }

        public override ColumnSettingsType Kind => ColumnSettingsType.RestResultOutput;

        protected override void SetDisplayName(DisplayName value)
        {
            var outColumn = GetOutputColumn(base.Column);
            // A column with no matching mapping is left as it is, and no error is raised.
            if (outColumn != null)
            {
                outColumn.StepOutputColumn.Name = outColumn.StepOutputColumn.Name.CloneAndSet(value);
            }
        }

        protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options)
        {
            var outColumn = GetOutputColumn(base.Column);
            if (outColumn != null)
            {
                outColumn.StepOutputColumn.Name = outColumn.StepOutputColumn.Name.CloneAndUpdate(new DatabaseObjectNameUpdateOptions{DatabaseOptions = options});
            }            
        }

        protected override void SetDataTypeInner(DataType dataType)
        {            
        }

        /// <summary>
        /// Matches mappings whose OutputColumnId equals column.Id. With mappings of ids A and B, a
        /// column id of B returns B's mapping and a column id of C returns null. Two mappings that
        /// share one id make SingleOrDefault throw InvalidOperationException.
        /// </summary>
        private RestOutputMapping GetOutputColumn(IColumn column)
        {
            return _schemaProvider.GetMappedOutputs(_settings).SingleOrDefault(created => created.StepOutputColumn.OutputColumnId == column.Id);
        }
    }
}
