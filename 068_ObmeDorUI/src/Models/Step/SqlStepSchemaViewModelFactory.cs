/*
 * Builds the schema view for a SQL step, pairing each output column with the column the SQL
 * statement detected. Rows for columns the step unmaps are replaced by rows that carry the SQL
 * column and its matching input column.
 */
using ObmeDor.UI.Models.OutColumn;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace ObmeDor.UI.Models.Step
{
    public class SqlStepSchemaViewModelFactory : StepSchemaViewModelFactoryBase<ISqlStep>
    {
        private IPipelineTableSchema _previousStepSchema;

        public SqlStepSchemaViewModelFactory(
            IOutColumnViewModelFactory outColumnViewModelFactory
            , IColumnViewModelFactory columnViewModelFactory
            , ISqlStep step
            , IPipelineTableSchema previousStepSchema
            , IPipeline pipeline
            ) : base(outColumnViewModelFactory, columnViewModelFactory, step, pipeline)
        {
            _previousStepSchema = previousStepSchema;
        }

        protected override IPipelineTableSchema InSchema { get => _previousStepSchema; }

        /// <summary>
        /// Uses the step's input schema when no detected schema is available.
        /// </summary>
        private IPipelineTableSchema DetectedSchema => Step.HydratedSqlStatementSettings.DetectedSchema ?? Step.InputSchema;

        /// <summary>
        /// Base rows are built first, with Sql sides filled by the override below; any row whose
        /// input column is unmapped is then dropped and replaced by an unmapped row. The unmapped
        /// query is lazy, so it is only enumerated after the removal.
        /// </summary>
        protected override IReadOnlyList<SchemaColumnModel> CreateSchemaColumnModel()
        {
            var builtSchemaColumnModels = base.CreateSchemaColumnModel().ToList();

            var unmappedSqlModels = UnmappedSqlColumnIds.Select(CreateUnmappedSqlColumnModel);

            builtSchemaColumnModels.RemoveAll(c => c.In != null && UnmappedSqlColumnIds.Contains(new ColumnId(c.In.Id)));

            return builtSchemaColumnModels.Concat(unmappedSqlModels).ToList();
        }

        /// <summary>
        /// The In side is left null when the previous step has no column with this id.
        /// </summary>
        private SqlSchemaColumnModel CreateUnmappedSqlColumnModel(ColumnId id)
        {
            var detected = DetectedSchema[id];
            var inModel = InSchema[id];

            return new SqlSchemaColumnModel
            {
                Sql = ColumnViewModelFactory.Build(detected, Pipeline),
                In = inModel != null ? ColumnViewModelFactory.Build(inModel, Pipeline) : null
            };
        }

        private IEnumerable<ColumnId> UnmappedSqlColumnIds => DetectedSchema.Columns.Select(c => c.Id).Where(SqlColumnUnmapped);

        private bool SqlColumnUnmapped(ColumnId columnId)
        {
            return Step.UnmapTransformSettings.UnmappedColumnIds.Any(m => m == columnId);
        }

        /// <summary>
        /// Called by the base for each output column; Sql stays null when the detected schema has
        /// no column with the output's id.
        /// </summary>
        protected override SchemaColumnModel CreateSchemaColumnModel(IOutColumnViewModel outColumnViewModel)
        {
            var model = new SqlSchemaColumnModel();
            var detected = DetectedSchema[new ColumnId(outColumnViewModel.Id)];
            if (detected != null)
            {
                model.Sql = ColumnViewModelFactory.Build(detected, Pipeline);
            }
            model.Out = outColumnViewModel;
            return model;
        }

    }
}
