/*
 * Adds a relationship mapping on the source-table or data-source column to each foreign-key
 * pipeline's relationships. Only relationships whose primary-key pipeline is in the given list and
 * comes from the same original primary data source are considered. Cube and flexible relationships
 * are wrapped in private IRelationshipUpdater adapters, so one rule in AddMappingIfApplicable
 * decides for both. The column must exist on both sides, and no mapping to it may exist yet. A
 * cube relationship receives a RelationshipMapping through the mutator; a flexible relationship
 * receives a new clause. The same column id is looked up on both the foreign-key and primary-key
 * sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class DataSupplierMappingsUpdater : IDataSupplierMappingsUpdater
    {
        private readonly IDataSupplierTransformSchema dataSupplierTransformSchema;
        private readonly IAccumulatedSchemaGenerator accumulatedSchemaGenerator;
        private readonly IPipelineRelationshipMutator pipelineRelationshipMutator;
        private readonly ISourceLoaderProvider sourceLoaderProvider;

        public DataSupplierMappingsUpdater(
            IDataSupplierTransformSchema dataSupplierTransformSchema,
            IAccumulatedSchemaGenerator accumulatedSchemaGenerator,
            IPipelineRelationshipMutator pipelineRelationshipMutator,
            ISourceLoaderProvider sourceLoaderProvider)
        {
            this.dataSupplierTransformSchema = dataSupplierTransformSchema;
            this.accumulatedSchemaGenerator = accumulatedSchemaGenerator;
            this.pipelineRelationshipMutator = pipelineRelationshipMutator;
            this.sourceLoaderProvider = sourceLoaderProvider;
        }
        
        public void AddSourceTableColumnRelationshipMappings(IReadOnlyList<IPipeline> fkPipelines, IReadOnlyList<IPipeline> pkPipelines)
        {
            fkPipelines.ForEach(fkPipeline =>
                AddRelationshipMappings(fkPipeline, pkPipelines, dataSupplierTransformSchema.SourceTableColumn.Id));
        }
        
        public void AddDataSourceColumnRelationshipMappings(IReadOnlyList<IPipeline> fkPipelines, IReadOnlyList<IPipeline> pkPipelines)
        {
            fkPipelines.ForEach(fkPipeline =>
                AddRelationshipMappings(fkPipeline, pkPipelines, dataSupplierTransformSchema.DataSourceColumn.Id));
        }

        /// <summary>
        /// The column id names the same column on both ends of the relationship.
        /// </summary>
        private void AddRelationshipMappings(
            IPipeline fkPipeline,
            IReadOnlyList<IPipeline> pkPipelines,
            ColumnId columnId)
        {
            // This is null when the pipeline's loader has no source loader.
            var primaryDataSource = OriginalPrimaryDataSource(fkPipeline);
                        
            // If the foreign-key pipeline has no primary data source, Safe yields null and the
            // empty list is used, so no relationship matches. Primary-key pipelines whose own
            // source is null never equal a non-null reference. The filtered sequence is lazy, so
            // pkPipelines is re-scanned on each Contains call below.
            var pkPipelinesFromSamePrimaryDataSource = primaryDataSource
                .Safe(dsr => pkPipelines.Where(p => dsr.Equals(OriginalPrimaryDataSource(p))))
                ?? new List<IPipeline>();
            
            // Each relationship's resolved primary-key pipeline must be one of the same-source
            // candidates.
            fkPipeline.CubeRelationships
                .Where(r => pkPipelinesFromSamePrimaryDataSource.Contains(r.ResolvePrimaryKey()))
                .Select(r => new CubeRelationshipUpdater(r, fkPipeline, pipelineRelationshipMutator))
                .ForEach(u => AddMappingIfApplicable(columnId, u));
            
            // Flexible relationships go through the same filter, but their adapter also needs the
            // accumulated schema generator to resolve foreign-key columns.
            fkPipeline.FlexibleRelationships
                .Where(r => pkPipelinesFromSamePrimaryDataSource.Contains(r.ResolvePrimaryKey()))
                .Select(r => new FlexibleRelationshipUpdater(r, accumulatedSchemaGenerator, fkPipeline, pipelineRelationshipMutator))
                .ForEach(u => AddMappingIfApplicable(columnId, u));
        }

        [CanBeNull]
        private IDataSourceReference OriginalPrimaryDataSource(IPipeline pipeline)
        {
            return sourceLoaderProvider.GetSourceLoader(pipeline.Loader)?.DataSource;
        }

        /// <summary>
        /// The HasMappingTo check keeps repeated runs from adding a second mapping for the same
        /// column. A missing column on either side skips the relationship silently.
        /// </summary>
        private static void AddMappingIfApplicable(ColumnId columnId, IRelationshipUpdater relationshipUpdater)
        {
            if (relationshipUpdater.GetFkColumn(columnId) != null &&
                relationshipUpdater.GetPkColumn(columnId) != null &&
                !relationshipUpdater.HasMappingTo(columnId))
            {
                relationshipUpdater.AddMapping(columnId);
            }
        }

        /// <summary>
        /// Maps the column as a plain local-to-remote column pair on a cube relationship.
        /// </summary>
        private class CubeRelationshipUpdater : IRelationshipUpdater
        {
            private readonly ICubeRelationship cubeRelationship;
            private readonly IPipeline fkPipeline;
            private readonly IPipelineRelationshipMutator pipelineRelationshipMutator;

            public CubeRelationshipUpdater(
                ICubeRelationship cubeRelationship,
                IPipeline fkPipeline,
                IPipelineRelationshipMutator pipelineRelationshipMutator)
            {
                this.cubeRelationship = cubeRelationship;
                this.fkPipeline = fkPipeline;
                this.pipelineRelationshipMutator = pipelineRelationshipMutator;
            }

            /// <summary>
            /// Only the primary-key side of existing mappings is compared with the column id.
            /// </summary>
            public bool HasMappingTo(ColumnId pkColumnId) =>
                cubeRelationship.Mappings.Any(m => m.PrimaryKey.ColumnId == pkColumnId);            

            /// <summary>
            /// Called only after both column lookups returned non-null, so both references wrap
            /// real columns.
            /// </summary>
            public void AddMapping(ColumnId fkColumnId)
            {
                var mapping = new RelationshipMapping(
                    new LocalColumnReference(GetFkColumn(fkColumnId)),
                    new RemoteColumnReference(GetPkColumn(fkColumnId)));

                pipelineRelationshipMutator.AddMapping(fkPipeline, cubeRelationship.Id, mapping);
            }
            
            public IColumn GetFkColumn(ColumnId fkColumnId) =>
                fkPipeline.Schema[fkColumnId];
            
            /// <summary>
            /// The primary-key side qualifies only when the relationship resolves and the column is
            /// one of that pipeline's keys. Cube mappings therefore target key columns only.
            /// </summary>
            public IColumn GetPkColumn(ColumnId fkColumnId)
            {
                var pkPipeline = cubeRelationship.ResolvePrimaryKey();
                
                if (pkPipeline == null || !pkPipeline.Keys.Contains(fkColumnId))
                {
                    return null;
                }
                
                return pkPipeline.Schema[fkColumnId];
            }
        }

        private class FlexibleRelationshipUpdater : IRelationshipUpdater
        {
            private readonly IFlexibleRelationship flexibleRelationship;
            private readonly IAccumulatedSchemaGenerator accumulatedSchemaGenerator;
            private readonly IPipeline fkPipeline;
            private readonly IPipelineRelationshipMutator pipelineRelationshipMutator;

            public FlexibleRelationshipUpdater(
                IFlexibleRelationship flexibleRelationship,
                IAccumulatedSchemaGenerator accumulatedSchemaGenerator,
                IPipeline fkPipeline,
                IPipelineRelationshipMutator pipelineRelationshipMutator)
            {
                this.flexibleRelationship = flexibleRelationship;
                this.accumulatedSchemaGenerator = accumulatedSchemaGenerator;
                this.fkPipeline = fkPipeline;
                this.pipelineRelationshipMutator = pipelineRelationshipMutator;
            }

            /// <summary>
            /// Only column expressions count. Literal and parameter expressions never match, and
            /// clauses without a primary-key expression are dropped by NotNull.
            /// </summary>
            public bool HasMappingTo(ColumnId pkColumnId) =>
                this.flexibleRelationship
                    .RootClauseGroup
                    .Clauses()
                    .Select(c => c.PrimaryKeyExpression)
                    .NotNull()
                    .Any(e => e.Match(
                        expression => expression.Column.ColumnId == pkColumnId,
                        literal => false,
                        parameter => false));            

            /// <summary>
            /// Each added clause gets a fresh Guid. The foreign-key side is a local column
            /// expression and the primary-key side is a column reference state.
            /// </summary>
            public void AddMapping(ColumnId fkColumnId)
            {
                var clauseState = new RelationshipClauseState(Guid.NewGuid())
                {
                    ForeignKeyExpression = new FlexibleRelationshipForeignKeyColumnClauseExpression(
                        new LocalColumnReference(GetFkColumn(fkColumnId))),
                    PrimaryKeyExpressionState = new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(
                        new ColumnReferenceState(GetPkColumn(fkColumnId)))
                };

                pipelineRelationshipMutator.AddClause(fkPipeline, flexibleRelationship.Id, clauseState);
            }
            
            /// <summary>
            /// The column is looked up in the accumulated step schema rather than in
            /// fkPipeline.Schema, unlike the cube adapter.
            /// </summary>
            public IColumn GetFkColumn(ColumnId fkColumnId) =>
                accumulatedSchemaGenerator.GenerateAccumulatedStepSchema(fkPipeline)[fkColumnId];
            
            /// <summary>
            /// Unlike the cube adapter, this does not require the column to be a key of the
            /// primary-key pipeline. An unresolved relationship yields null.
            /// </summary>
            public IColumn GetPkColumn(ColumnId pkColumnId) =>
                flexibleRelationship.ResolvePrimaryKey()?.Schema[pkColumnId];
        }

        /// <summary>
        /// The parameter names differ between members, but every caller passes the same column id
        /// to all four.
        /// </summary>
        private interface IRelationshipUpdater
        {
            bool HasMappingTo(ColumnId pkColumnId);
            void AddMapping(ColumnId fkColumnId);
            IColumn GetFkColumn(ColumnId fkColumnId);
            
            IColumn GetPkColumn(ColumnId fkColumnId);
        }
    }
}
