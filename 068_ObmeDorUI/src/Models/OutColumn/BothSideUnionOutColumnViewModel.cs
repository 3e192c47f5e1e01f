/*
 * Presents a column whose union mapping spans both sides as an editable output column of a step.
 * The class fills in the pieces that StepOutColumnViewModel leaves abstract: a Kind of Union, and
 * three write hooks that store a new display name, database naming options or data type directly
 * on the mapping's own DisplayName, DatabaseOptions and DataType properties. The constructor
 * passes every other collaborator unchanged to the base.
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
    public sealed class BothSideUnionOutColumnViewModel : StepOutColumnViewModel
    {
        public BothSideUnionOutColumnViewModel(
            IBothSideUnionMapping unionMapping,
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
        
        /// <summary>
        /// Reports Union, the same Kind as UnionSideOnlyUnionOutColumnViewModel, so Kind alone does
        /// not tell the two view models apart.
        /// </summary>
        public override ColumnSettingsType Kind => ColumnSettingsType.Union;

        protected override void SetDisplayName(DisplayName value) => _unionMapping.DisplayName = value;
        protected override void SetDatabaseOptions(DatabaseNameUpdateOptions options) => _unionMapping.DatabaseOptions = options;
        protected override void SetDataTypeInner(DataType dataType) => _unionMapping.DataType = dataType;

        private IBothSideUnionMapping _unionMapping;
    }
}
