/*
 * Finds the analytics resources that depend on one pipeline of a model. AnalyticsDependents uses a
 * switch to pick one of two paths. The fine-grained path compares the cube objects the pipeline
 * creates with those each query-part container resource uses, and records the dimensions,
 * hierarchies, columns and count measure they share. The pipeline-level path only checks whether a
 * resource's query parts, on connections to this model's database, use the pipeline's cube
 * objects, and it returns dependents with empty detail lists. Resources whose query cube objects
 * cannot be fetched are logged and skipped, so the search as a whole does not fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Async;
using GarmeFen.Core.Resources;
using Pelvazo.Caching;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.CubeModel;
using ObmeDor.UI.Controllers.Helper.CubeObjects;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.Connections;
using GarmeFen.Core.Resources.DataSources;

namespace ObmeDor.UI.Controllers.Helper
{
    public class PipelineAnalyticsDependentsProvider
    {
        private readonly IReadOnlyModel _model;
        private readonly IPipeline _pipeline;
        private readonly IModelReferencingAnalyticsProvider _modelReferencingAnalyticsProvider;
        private readonly IPipelineCubeObjects _pipelineCubeObjects;
        private readonly IQueryContainerCubeObjects _queryContainerCubeObjects;
        private readonly IQueryPartPipelineCubeObjectsProvider _queryPartPipelineCubeObjectsProvider;
        private readonly IPipelineCreatesCubeObjectsJudge _pipelineCreatesCubeObjectsJudge;
        private readonly IQueryCubeObjectsCache _queryCubeObjectsCache;
        private readonly ICubeModelIdentifiersGenerator _cubeModelIdentifiersGenerator;
        private readonly ILogger _logger;

        public PipelineAnalyticsDependentsProvider(
            IReadOnlyModel model,
            IPipeline pipeline,
            IModelReferencingAnalyticsProvider modelReferencingAnalyticsProvider,
            IPipelineCubeObjects pipelineCubeObjects,
            IQueryContainerCubeObjects queryContainerCubeObjects,
            IQueryPartPipelineCubeObjectsProvider queryPartPipelineCubeObjectsProvider,
            IPipelineCreatesCubeObjectsJudge pipelineCreatesCubeObjectsJudge,
            IQueryCubeObjectsCache queryCubeObjectsCache,
            ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator,
            ILogger logger)
        {
            _model = model;
            _pipeline = pipeline;
            _modelReferencingAnalyticsProvider = modelReferencingAnalyticsProvider;
            _pipelineCubeObjects = pipelineCubeObjects;
            _queryContainerCubeObjects = queryContainerCubeObjects;
            _queryPartPipelineCubeObjectsProvider = queryPartPipelineCubeObjectsProvider;
            _pipelineCreatesCubeObjectsJudge = pipelineCreatesCubeObjectsJudge;
            _queryCubeObjectsCache = queryCubeObjectsCache;
            _cubeModelIdentifiersGenerator = cubeModelIdentifiersGenerator;
            _logger = logger;
        }

        public async Task<IEnumerable<PipelineAnalyticsDependent>> AnalyticsDependents(CancellationToken cancellationToken)
        {
            // The switch is read on each call, so changing it affects the next call.
            if (ModellerSwitch.UsedByAnalyticsForColumnsAndHierarchies.Enabled)
            {
                return await FineGrainedAnalyticsDependents(cancellationToken).ConfigureAwait(false);
            }

            return PipelineLevelAnalyticsDependents();
        }

        private async Task<IEnumerable<PipelineAnalyticsDependent>> FineGrainedAnalyticsDependents(CancellationToken cancellationToken)
        {
            var pipelineObjects = _pipelineCubeObjects.CubeObjectsCreatedByPipeline(_pipeline);

            // When the pipeline's objects are classed as non-analytic, the resource search is
            // skipped and an empty result is returned.
            if (CubeObjectDependencies.IsNonAnalyticPipeline(pipelineObjects))
            {
                return Array.Empty<PipelineAnalyticsDependent>();
            }

            // Only resource properties whose ResourceType is one of the QueryPartContainerTypes
            // names are examined. Each is resolved asynchronously, null results from failed
            // lookups are dropped, and dependents that are not IsRelated are filtered out before
            // the list is built under the cancellation token.
            return await _modelReferencingAnalyticsProvider.SearchAllReferencingAnalyticsResourceProperties()
                .Where(rp => QueryPartContainerTypes.Contains(rp.ResourceType))
                .SelectAsync((rp, _) => PipelineObjectsUsedByResource(pipelineObjects, rp))
                .NotNull()
                .Where(d => d.IsRelated)
                .ToListAsync(cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Fetches the resource's query container properties, resolves the cube objects it uses in
        /// the model's database, and compares them with the pipeline's objects to find dimensions,
        /// hierarchies and columns. The pipeline's count-measure id is generated so that
        /// UsedColumns can set usesCount. Returns null when the container properties are
        /// unavailable.
        /// </summary>
        private async ValueTask<PipelineAnalyticsDependent> PipelineObjectsUsedByResource(PipelineCubeObjectCollection pipelineObjects, ResourceProperties resourceProperties)
        {
            var queryContainerProperties = await GetCachedOrRecalculateSafe(resourceProperties).ConfigureAwait(false);

            if (queryContainerProperties == null)
            {
                return null;
            }

            var queryCubeObjects = _queryContainerCubeObjects.CubeObjectsUsedByQueryContainer(queryContainerProperties, _model.DatabaseName);

            var countMeasureId = _cubeModelIdentifiersGenerator.GenerateCountMeasureId(_pipeline);

            var (usedColumns, usesCount) = CubeObjectDependencies.UsedColumns(pipelineObjects, queryCubeObjects, countMeasureId);

            return new PipelineAnalyticsDependent(
                resourceProperties,
                CubeObjectDependencies.UsedDimensions(pipelineObjects, queryCubeObjects).ToList(),
                CubeObjectDependencies.UsedHierarchies(pipelineObjects, queryCubeObjects).ToList(),
                usedColumns,
                usesCount);
        }
        
        private async Task<QueryPartContainerProperties> GetCachedOrRecalculateSafe(ResourceProperties resourceProperties)
        {
            try
            {
                //When resources are updated, the query caches are cleared, and then begin to get recalculated.
                //If someone re-opens the columns dialog while caches are recalculating, then the cache get can throw exceptions.
                //These exceptions can be confusing to users, and are in any case a red herring - the operation is best-effort.
                //Click refresh to fetch the latest results. We therefore treat queries that fail to recalculate as an empty set
                //Because the user may as well see some results and refresh subsequently, rather than see no results and get an error message
                
                using (CacheProvider.OverrideCacheProvider(CacheProvider.NoResourceCacheProvider))
                {
                    return await _queryCubeObjectsCache.GetCachedOrRecalculate(resourceProperties).ConfigureAwait(false);
                }
            }
            catch (Exception exception)
            {
                _logger.ForContext("ResourceType", resourceProperties.ResourceType)
                    .ForContext("ResourceId", resourceProperties.Id)
                    .Warning(exception, "Failed to get cached or recalculate query cube objects for resource: {ResourceName}", resourceProperties.Name);

                return null;
            }
        }

        /// <summary>
        /// Coarse path: keeps each referencing resource whose query parts use the pipeline's cube
        /// objects, at most once per Id, with empty dimension, hierarchy and column arrays and
        /// usesCount false.
        /// </summary>
        private IEnumerable<PipelineAnalyticsDependent> PipelineLevelAnalyticsDependents()
        {
            return _modelReferencingAnalyticsProvider.SearchAllReferencingAnalyticsResources()
                .Where(ResourceUsesPipelineCubeObjects)
                .DistinctBy(r => r.Id)
                .Select(r => new PipelineAnalyticsDependent(r.Properties, Array.Empty<PipelineCubeObjectIdentifier>(), Array.Empty<PipelineCubeObjectIdentifier>(), Array.Empty<PipelineCubeObjectIdentifier>(), false));
        }
        
        /// <summary>
        /// A resource must have cube connections and also be a query-part container; any other
        /// resource is treated as not using the pipeline.
        /// </summary>
        private bool ResourceUsesPipelineCubeObjects(Resource resource)
        {
            if (!(resource is IHasCubeConnections hasCubeConnections))
            {
                return false;
            }

            if (!(resource is IQueryPartContainer queryPartContainer))
            {
                return false;
            }

            var queryPartsUsingModel = GetQueryPartsWhichUseThisModel(hasCubeConnections, queryPartContainer);
                
            return QueryPartsUsePipelinesCubeObjects(queryPartsUsingModel);
        }

        private IReadOnlyCollection<IQueryPart> GetQueryPartsWhichUseThisModel(
            IHasCubeConnections hasCubeConnections,
            IQueryPartContainer queryPartContainer)
        {
            // For a query part whose connection key has no entry in this map, Get yields nothing,
            // which ConnectionReferencesModel treats as not referencing the model.
            var connections = hasCubeConnections.Connections.ToDictionarySafe(c => c.Key());
            
            var queryContainerQueryPartsUsingModel = queryPartContainer.ConnectionKeyedTopLevelQueryParts
                .Where(qp => ConnectionReferencesModel(connections.Get(qp.ConnectionKey)))
                .QueryParts();

            // The selected top-level parts are expanded to include the parts they reach through
            // traversal.
            var allQueryPartsUsingModelIncludingReferenced = GetAllQueryParts(queryContainerQueryPartsUsingModel);

            return allQueryPartsUsingModelIncludingReferenced;
        }

        private static IReadOnlyCollection<IQueryPart> GetAllQueryParts(IEnumerable<IQueryPart> queryParts)
        {
            // Every visited part is kept, since the predicate is always true, but traversal is
            // told not to recurse into named sets or calculated members.
            return QueryPartTraversal.RecurseOnQueryParts(
                queryParts,
                _ => true,
                QueryPartTraversal.DoNotRecurseOnNamedSetOrCalcMember)
                .ToList();
        }

        private bool ConnectionReferencesModel(ICubeConnectionInfo cubeConnectionInfo)
        {
            if (cubeConnectionInfo == null)
            {
                return false;
            }

            // Only the database name is compared; no other detail of the connection is checked.
            return cubeConnectionInfo.DatabaseName == _model.Name.Database;
        }

        private bool QueryPartsUsePipelinesCubeObjects(IReadOnlyCollection<IQueryPart> queryPartsUsingModel)
        {
            // Collects the pipeline cube-object paths these query parts use, then asks the judge
            // whether this pipeline creates them.
            var cubeObjectPaths = _queryPartPipelineCubeObjectsProvider.GetPipelineCubeObjectsUsedByResource(queryPartsUsingModel);

            return _pipelineCreatesCubeObjectsJudge.PipelineCreatesCubeObjects(_pipeline, cubeObjectPaths);
        }

        /// <summary>
        /// Built once, when the type is initialised: the short names of every registered resource
        /// type assignable to IQueryPartContainer. The fine-grained path matches
        /// ResourceProperties.ResourceType against these names.
        /// </summary>
        private static readonly HashSet<string> QueryPartContainerTypes = ResourceTypeInfoManager
            .Instance
            .ResourceTypes
            .Where(typeof(IQueryPartContainer).IsAssignableFrom)
            .ToHashSet(type => type.Name);
    }
}
