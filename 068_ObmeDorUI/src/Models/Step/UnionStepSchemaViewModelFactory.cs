/*
 * Builds the schema view for a union step, adding to each row the column of the union pipeline it
 * maps to. It also appends Union-only rows for union columns that no mapping uses. Both overrides
 * read the union schema only when a union pipeline is set, since the lazy schema dereferences it.
 */
using ObmeDor.UI.Models.OutColumn;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using System;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.Step
{
    public class UnionStepSchemaViewModelFactory : StepSchemaViewModelFactoryBase<IUnionStep>
    {
        private readonly IPipelineTableSchema _previousStepSchema;
        private readonly IHydratedUnionSettings _settings;
        /// <summary>
        /// Deferred so UnionPipeline.Schema is read only on first use, after the null checks below.
        /// </summary>
        private readonly System.Lazy<IPipelineTableSchema> _unionSchema;

        public UnionStepSchemaViewModelFactory(IOutColumnViewModelFactory outColumnViewModelFactory, IColumnViewModelFactory columnViewModelFactory, IUnionStep step, IPipelineTableSchema previousStepSchema, IPipeline pipeline) : base(outColumnViewModelFactory, columnViewModelFactory, step, pipeline)
        {
            _previousStepSchema = previousStepSchema;

            _settings = step.UnionSettings;
            _unionSchema = new Lazy<IPipelineTableSchema>(() => _settings.UnionPipeline.Schema);
        }

        protected override IPipelineTableSchema InSchema => _previousStepSchema;

        private IPipelineTableSchema UnionSchema => _unionSchema.Value;

        /// <summary>
        /// Without a union pipeline the base rows are returned unchanged; otherwise each unmapped
        /// union column becomes a row with only the Union side set.
        /// </summary>
        protected override IReadOnlyList<SchemaColumnModel> CreateSchemaColumnModel()
        {
            var schemaColumnModels = base.CreateSchemaColumnModel();

            if (_settings.UnionPipeline != null)
            {
                return schemaColumnModels.Concat(
                    UnmappedUnionColumnIds.Select(id => new UnionSchemaColumnModel { Union = ColumnViewModelFactory.Build(UnionSchema[id], Pipeline) })
                ).ToList();
            }
            return schemaColumnModels;
        }

        private IEnumerable<ColumnId> UnmappedUnionColumnIds => UnionSchema.Columns.Select(c => c.Id).Where(UnionColumnUnmapped);

        /// <summary>
        /// A union column counts as unmapped when no mapping in the settings matches it.
        /// </summary>
        private bool UnionColumnUnmapped(ColumnId unionColumnId)
        {
            return _settings.GetMatchingMappingsAgainstUnionColumn(unionColumnId).None();
        }

        /// <summary>
        /// Looks up the mapping for this output column's id. Both-side and union-side-only mappings
        /// resolve their column in the union schema. Host-side-only mappings have no union column,
        /// so that null is passed to Safe rather than straight to Build. Union is left unset when
        /// there is no mapping or no union pipeline.
        /// </summary>
        protected override SchemaColumnModel CreateSchemaColumnModel(IOutColumnViewModel outColumnViewModel)
        {
            var model = new UnionSchemaColumnModel();

            if (_settings.UnionPipeline != null)
            {
                var mapping = _settings.GetColumnSettings(new ColumnId(outColumnViewModel.Id));
                if (mapping != null)
                {
                    IColumn unionSchemaColumn = mapping.Match(
                        (IBothSideUnionMapping bothSideUnionMapping) => bothSideUnionMapping.GetUnionColumn(UnionSchema),
                        (IHostSideOnlyUnionMapping hostSideOnlyUnionMapping) => null,
                        (IUnionSideOnlyUnionMapping unionSideOnlyUnionMapping) => unionSideOnlyUnionMapping.GetUnionColumn(UnionSchema)
                        );

                    model.Union = unionSchemaColumn.Safe(c => ColumnViewModelFactory.Build(c, Pipeline));
                }
            }
            model.Out = outColumnViewModel;
            return model;
        }
    }
}
