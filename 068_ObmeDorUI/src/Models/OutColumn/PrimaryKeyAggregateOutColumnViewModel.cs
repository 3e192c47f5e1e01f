/*
 * Backs an output column configured by PrimaryKeyAggregationColumnSettings and reports Kind
 * AggregationPrimaryKey. Name edits do not set a field on the name in place. Instead, the
 * settings' Name is replaced by the result of CloneAndSet for a display name, or of CloneAndUpdate
 * for database options. The data type is assigned directly.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.OutColumn
{
    public sealed class PrimaryKeyAggregateOutColumnViewModel : StepOutColumnViewModel
    {
        public PrimaryKeyAggregateOutColumnViewModel(
            PrimaryKeyAggregationColumnSettings aggregation,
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
            _aggregation = aggregation;
        }

        public override ColumnSettingsType Kind => ColumnSettingsType.AggregationPrimaryKey;

        /// <summary>
        /// The result of CloneAndSet is written back to Name, so the settings end up holding the
        /// returned object.
        /// </summary>
        protected override void SetDisplayName(DisplayName value) => _aggregation.Name = _aggregation.Name.CloneAndSet(value);

        /// <summary>
        /// Only DatabaseOptions is filled in on the update options, so CloneAndUpdate receives
        /// every other property at its default.
        /// </summary>
        protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options) => _aggregation.Name =
            _aggregation.Name.CloneAndUpdate(
                new DatabaseObjectNameUpdateOptions()
                {
                    DatabaseOptions = options
                });

        protected override void SetDataTypeInner(DataType dataType) => _aggregation.DataType = dataType;

        /// <summary>
        /// Target of all three write hooks; it is set once, in the constructor.
        /// </summary>
        private PrimaryKeyAggregationColumnSettings _aggregation;
    }
}
