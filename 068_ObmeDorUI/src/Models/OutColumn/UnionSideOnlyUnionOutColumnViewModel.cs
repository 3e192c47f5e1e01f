/*
 * Backs an output column whose union mapping exists only on the union side, and reports Kind
 * Union. Display-name and database-option edits replace the mapping's Name with the object
 * returned by CloneAndSet or CloneAndUpdate. A data type edit goes to UnionColumnDataType. This
 * differs from the both-side view model, which sets separate DisplayName, DatabaseOptions and
 * DataType properties.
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
    public sealed class UnionSideOnlyUnionOutColumnViewModel : StepOutColumnViewModel
    {
        public UnionSideOnlyUnionOutColumnViewModel(
            IUnionSideOnlyUnionMapping unionMapping,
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
            _unionMapping = unionMapping;
        }

        public override ColumnSettingsType Kind => ColumnSettingsType.Union;

        protected override void SetDisplayName(DisplayName value) => _unionMapping.Name = _unionMapping.Name.CloneAndSet(value);

        /// <summary>
        /// Only DatabaseOptions is set on the update options; the other properties stay at their
        /// defaults.
        /// </summary>
        protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options) => _unionMapping.Name = _unionMapping.Name.CloneAndUpdate(
            new DatabaseObjectNameUpdateOptions()
            {
                DatabaseOptions = options
            });

        protected override void SetDataTypeInner(DataType dataType) => _unionMapping.UnionColumnDataType = dataType;

        /// <summary>
        /// Target of all three write hooks; it is set once, in the constructor.
        /// </summary>
        private IUnionSideOnlyUnionMapping _unionMapping;
    }
}
