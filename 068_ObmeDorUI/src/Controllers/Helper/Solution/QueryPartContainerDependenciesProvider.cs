/*
 * Finds which pipeline resources in the solution a query part container depends on, and returns
 * their IDs. The Dependencies getter takes one of two routes depending on a feature switch. In the
 * first, it gathers the cube objects the container uses and keeps pipelines whose created
 * dimensions or measures overlap them. In the second, it flattens the container's query parts,
 * asks a provider for the pipeline cube objects those parts use, and lets a judge decide for each
 * pipeline. Both routes hydrate every pipeline resource through the same injected reference
 * factories and hydraters.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Controllers.Helper.CubeObjects;
using ObmeDor.UI.Resources;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class QueryPartContainerDependenciesProvider : IResourceDependenciesProvider
    {
        private readonly ISolutionModelResources _solutionModelResources;
        private readonly IPipelineCubeObjects _pipelineCubeObjects;
        private readonly IQueryContainerCubeObjects _queryContainerCubeObjects;
        private readonly IPipelineHydrater _hydrater;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
        private readonly IDataSourceReferenceFactory _dataSourceReferenceFactory;
        private readonly IQueryPartPipelineCubeObjectsProvider _queryPartPipelineCubeObjectsProvider;
        private readonly IPipelineCreatesCubeObjectsJudge _pipelineCreatesCubeObjectsJudge;
        private readonly IMutableProcessScriptReferenceFactory _processScriptReferenceFactory;
        private readonly ICommonOutputStepTemplateReferenceHydrater _templateReferenceHydrater;
        private readonly IOptimizeForWarehouseReportingProvider _optimizeForWarehouseReportingProvider;
        private readonly IQueryPartContainer _queryPartContainer;

        public QueryPartContainerDependenciesProvider(
            QueryPartContainerResource queryPartContainerResource,
            ISolutionModelResources solutionModelResources,
            IPipelineCubeObjects pipelineCubeObjects,
            IQueryContainerCubeObjects queryContainerCubeObjects,
            IPipelineHydrater hydrater,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IDataSourceReferenceFactory dataSourceReferenceFactory,
            IQueryPartPipelineCubeObjectsProvider queryPartPipelineCubeObjectsProvider,
            IPipelineCreatesCubeObjectsJudge pipelineCreatesCubeObjectsJudge,
            IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
            ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater,
            IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            _solutionModelResources = solutionModelResources;
            _pipelineCubeObjects = pipelineCubeObjects;
            _queryContainerCubeObjects = queryContainerCubeObjects;
            _hydrater = hydrater;
            _pipelineReferenceFactory = pipelineReferenceFactory;
            _dataSourceReferenceFactory = dataSourceReferenceFactory;
            _queryPartPipelineCubeObjectsProvider = queryPartPipelineCubeObjectsProvider;
            _pipelineCreatesCubeObjectsJudge = pipelineCreatesCubeObjectsJudge;
            _processScriptReferenceFactory = processScriptReferenceFactory;
            _templateReferenceHydrater = templateReferenceHydrater;
            _optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
            // The container is read from the resource once, here, so every later Dependencies call
            // works on this same instance.
            _queryPartContainer = queryPartContainerResource.QueryPartContainer;
        }

        /// <summary>
        /// The result is a deferred query. The pipeline filtering, including hydrating each
        /// pipeline, runs again on every enumeration, while the switch test and the query-side cube
        /// objects are settled when the getter is called.
        /// </summary>
        public IEnumerable<Guid> Dependencies
        {
            get
            {
                if (ModellerSwitch.UsedByAnalyticsForColumnsAndHierarchies.Enabled)
                {
                    // Query-side objects are computed once per getter call, outside the
                    // per-pipeline filter, and are scoped by the model's database name.
                    var queryObjects = _queryContainerCubeObjects.CubeObjectsUsedByQueryContainer(
                        _queryPartContainer, _solutionModelResources.ModelResource.Data.DatabaseName);
                    return _solutionModelResources.PipelineResources
                        .Where(pipelineResource =>
                            {
                                var pipeline = _hydrater.Hydrate(pipelineResource.Data, _pipelineReferenceFactory, _dataSourceReferenceFactory, _processScriptReferenceFactory,
                                    _templateReferenceHydrater, _optimizeForWarehouseReportingProvider);
                                var pipelineCubeObjects = _pipelineCubeObjects.CubeObjectsCreatedByPipeline(pipeline);
                                // A pipeline counts as a dependency as soon as either check finds
                                // a match; a pipeline that shares no dimension and no measure with
                                // the query objects is dropped.
                                return
                                    pipelineCubeObjects.UsedDimensions(queryObjects).Any() ||
                                    pipelineCubeObjects.UsedMeasures(queryObjects).Any();
                            })
                        .Select(r => r.Id);
                }

                var queryParts = GetAllQueryParts(_queryPartContainer.TopLevelQueryParts());
                // ToList fixes the traversal result once, so the provider receives a materialised
                // list rather than a lazy traversal.
                var cubeObjects = _queryPartPipelineCubeObjectsProvider.GetPipelineCubeObjectsUsedByResource(queryParts.ToList());

                return _solutionModelResources.PipelineResources
                    .Where(pipelineResource =>
                        {
                            var pipeline = _hydrater.Hydrate(pipelineResource.Data, _pipelineReferenceFactory, _dataSourceReferenceFactory, _processScriptReferenceFactory,
                                _templateReferenceHydrater, _optimizeForWarehouseReportingProvider);
                            return _pipelineCreatesCubeObjectsJudge.PipelineCreatesCubeObjects(pipeline, cubeObjects);
                        })
                    .Select(r => r.Id);
            }
        }

        /// <summary>
        /// The always-true predicate keeps every part the traversal visits, and
        /// DoNotRecurseOnNamedSetOrCalcMember is passed as the descent rule, so it decides which
        /// nested parts are reached below the top level.
        /// </summary>
        private static IEnumerable<IQueryPart> GetAllQueryParts(IEnumerable<IQueryPart> queryParts)
        {
            return QueryPartTraversal.RecurseOnQueryParts(queryParts, _ => true, QueryPartTraversal.DoNotRecurseOnNamedSetOrCalcMember);
        }
    }
}
