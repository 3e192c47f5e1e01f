/*
 * Imports the foreign-key relationships that a data source reports for a pipeline's primary source
 * table. It passes the data source the table ids of every pipeline's primary data supplier on that
 * same source. Each relationship whose foreign key is this pipeline's table becomes a detected
 * relationship, then a domain relationship state. That state is imported only if it uses at least
 * one of the pipeline's source columns. Relationships that fail either step are skipped without
 * error.
 */
using Pelvazo.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.Core.Source;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// An implementation of <see cref="ISourceRelationshipsImporter" />.
    /// </summary>
    public class SourceRelationshipsImporter : ISourceRelationshipsImporter
    {
        private IReadOnlyModel _readOnlyModel;
        private IRelationshipImporter _relationshipImporter;
        private ISourceToDetectedRelationshipCreator _sourceToDetectedRelationshipCreator;
        private IDataSourceRelationshipsProvider _dataSourceRelationshipsProvider;
        private IDetectedToDomainRelationshipCreator _detectedToDomainRelationshipCreator;
        private readonly IRelationshipHydrater _relationshipHydrater;
        private readonly IPipelineDataSuppliersProvider _pipelineDataSuppliersProvider;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

        public SourceRelationshipsImporter(IReadOnlyModel model,
            IRelationshipImporter relationshipImporter,
            ISourceToDetectedRelationshipCreator sourceToDetectedRelationshipCreator,
            IDataSourceRelationshipsProvider dataSourceRelationshipsProvider,
            IDetectedToDomainRelationshipCreator detectedToDomainRelationshipCreator,
            IRelationshipHydrater relationshipHydrater,
            IPipelineDataSuppliersProvider pipelineDataSuppliersProvider,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            _readOnlyModel = model;
            _relationshipImporter = relationshipImporter;
            _sourceToDetectedRelationshipCreator = sourceToDetectedRelationshipCreator;
            _dataSourceRelationshipsProvider = dataSourceRelationshipsProvider;
            _detectedToDomainRelationshipCreator = detectedToDomainRelationshipCreator;
            _relationshipHydrater = relationshipHydrater;
            _pipelineDataSuppliersProvider = pipelineDataSuppliersProvider;
            _pipelineReferenceFactory = pipelineReferenceFactory;
        }

        public async Task ImportSourceRelationships(IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken)
        {
            // The pipeline being imported is appended to the model's pipelines, so the lookup and
            // the table lists include it.
            List<IPipeline> allPipelines = _readOnlyModel.AllPipelines.Append(pipeline).ToList();
            var fromDataSourcePipelineLookup = new FromDataSourcePipelineLookup(allPipelines);
            // Groups the primary-supplier table ids by data source id. Indexing the lookup with an
            // id it lacks yields an empty sequence rather than throwing.
            var allPrimaryDataSupplierLookup = _pipelineDataSuppliersProvider.AllPrimaryDataSuppliers(allPipelines)
                .ToLookup(ds => ds.DataSource.Id, ds => ds.TableId);
            var sourceRelationships = await _dataSourceRelationshipsProvider.GetRelationshipsFromDataSource(pipeline.Loader.DataSource.Resolve(), allPrimaryDataSupplierLookup[pipeline.Loader.DataSource.Id],
                cancellationToken).ConfigureAwait(false);

            // Only relationships whose foreign-key side is this pipeline's primary source table
            // are imported; the rest are ignored.
            foreach (var sourceRelationship in sourceRelationships.Where(r => r.ForeignKey == pipeline.Loader.PrimarySourceTable))
            {
                // Relationships are created and imported one at a time, each awaited in order.
                var relationshipState = await CreateRelationship(sourceRelationship, pipeline, fromDataSourcePipelineLookup, cancellationToken).ConfigureAwait(false);
                if (relationshipState is not null)
                    _relationshipImporter.Import(pipeline, relationshipState);
            }
        }

        private async Task<IRelationshipState> CreateRelationship(ObmeDor.DataSource.Schema.SourceRelationship sourceRelationship,
            IPipeline<IFromDataSourceTableLoader> pipeline, IFromDataSourcePipelineLookup fromDataSourcePipelineLookup,
            CancellationToken cancellationToken)
        {
            // A null detected relationship ends processing of this source relationship.
            var detectedRelationship = await _sourceToDetectedRelationshipCreator.CreateDetectedRelationship(pipeline.Loader.DataSource.Id, sourceRelationship, fromDataSourcePipelineLookup, cancellationToken).ConfigureAwait(false);
            if (detectedRelationship is null)
                return null;

            var relationshipState = _detectedToDomainRelationshipCreator.CreateRelationship(detectedRelationship);
            // The state is returned only when the relationship uses at least one of the pipeline's
            // source columns. Otherwise null tells the caller to skip it.
            return relationshipState.Safe(r => RelationshipUsesColumns(pipeline, r))
                ? relationshipState
                : null;
        }

        private bool RelationshipUsesColumns(IPipeline pipeline, IRelationshipState relationshipState)
        {
            // The hydration is judged with this pipeline's id as the parent pipeline.
            var relationship = _relationshipHydrater.Hydrate(relationshipState, new IsParentPipelineJudge(pipeline.Id), _pipelineReferenceFactory);
            // Null column ids are dropped, and the rest go into a set for membership checks.
            var relationshipColumnIds = relationship.LocalColumns().Select(c => c.ColumnId).NotNull().ToHashSet();

            // True if any column id in the source schema appears among the relationship's local
            // columns. A relationship with no local columns gives false.
            return pipeline.Loader.SourceSchema.Columns.Any(c => relationshipColumnIds.Contains(c.Id));
        }
    }
}
