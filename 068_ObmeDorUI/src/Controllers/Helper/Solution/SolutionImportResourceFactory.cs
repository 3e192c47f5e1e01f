/*
 * Builds the import wrapper for a resource ID by finding which solution collection holds the
 * resource and attaching the dependency providers suited to that kind of resource. Lookup runs
 * through data sources, pipelines, process scripts, query part containers and roles, then all
 * remaining model sub-resources and analytics resources, and the first match decides the provider
 * set. The injected services are held only to be passed on to the providers built here, chiefly
 * the query part container provider, which hydrates pipelines. An ID found nowhere yields null.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Controllers.Helper.CubeObjects;
using ObmeDor.UI.Resources;
using Pelvazo.Query;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class SolutionImportResourceFactory : ISolutionImportResourceFactory
    {
        private readonly ISolutionModelResources _solutionModelResources;
        private readonly ISolutionAnalyticsResources _solutionAnalyticsResources;
        private readonly IPipelineCubeObjects _pipelineCubeObjects;
        private readonly IQueryContainerCubeObjects _queryContainerCubeObjects;
        private readonly Loader.LoaderDataSourceReferenceFinder _loaderDataSourceReferenceFinder;
        private readonly IPipelineHydrater _pipelineHydrater;
        private readonly ObmeDor.Core.DomainModel.Pipelines.IPipelineDependenciesProvider _pipelineDependenciesProvider;
        private readonly ObmeDor.Core.DomainModel.Pipelines.Steps.ICommonOutputStepProvider _commonOutputStepProvider;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
        private readonly IQueryPartPipelineCubeObjectsProvider _queryPartPipelineCubeObjectsProvider;
        private readonly IPipelineCreatesCubeObjectsJudge _pipelineCreatesCubeObjectsJudge;
        private readonly IDataSourceReferenceFactory _dataSourceReferenceFactory;
        private readonly IMutableProcessScriptReferenceFactory _processScriptReferenceFactory;
        private readonly ICommonOutputStepTemplateReferenceHydrater _templateReferenceHydrater;
        private readonly IOptimizeForWarehouseReportingProvider _optimizeForWarehouseReportingProvider;

        public SolutionImportResourceFactory(
            ISolutionModelResources solutionModelResources,
            ISolutionAnalyticsResources solutionAnalyticsResources,
            IPipelineCubeObjects pipelineCubeObjects,
            IQueryContainerCubeObjects queryContainerCubeObjects,
            Loader.LoaderDataSourceReferenceFinder loaderDataSourceReferenceFinder,
            IPipelineHydrater pipelineHydrater,
            ObmeDor.Core.DomainModel.Pipelines.IPipelineDependenciesProvider pipelineDependenciesProvider,
            ObmeDor.Core.DomainModel.Pipelines.Steps.ICommonOutputStepProvider commonOutputStepProvider,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IQueryPartPipelineCubeObjectsProvider queryPartPipelineCubeObjectsProvider,
            IPipelineCreatesCubeObjectsJudge pipelineCreatesCubeObjectsJudge,
            IDataSourceReferenceFactory dataSourceReferenceFactory,
            IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
            ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater,
            IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            _solutionModelResources = solutionModelResources;
            _solutionAnalyticsResources = solutionAnalyticsResources;
            _pipelineCubeObjects = pipelineCubeObjects;
            _queryContainerCubeObjects = queryContainerCubeObjects;
            _loaderDataSourceReferenceFinder = loaderDataSourceReferenceFinder;
            _pipelineHydrater = pipelineHydrater;
            _pipelineDependenciesProvider = pipelineDependenciesProvider;
            _commonOutputStepProvider = commonOutputStepProvider;
            _pipelineReferenceFactory = pipelineReferenceFactory;
            _queryPartPipelineCubeObjectsProvider = queryPartPipelineCubeObjectsProvider;
            _pipelineCreatesCubeObjectsJudge = pipelineCreatesCubeObjectsJudge;
            _dataSourceReferenceFactory = dataSourceReferenceFactory;
            _processScriptReferenceFactory = processScriptReferenceFactory;
            _templateReferenceHydrater = templateReferenceHydrater;
            _optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
        }

        public ISolutionImportResourceWrapper Create(Guid resourceId)
        {
            // The wrapper receives this factory as well as the resource; for an unknown ID the
            // null from CreateSolutionImportResource goes to Safe rather than straight to the
            // wrapper constructor.
            return CreateSolutionImportResource(resourceId)
                .Safe(r => new SolutionImportResourceWrapper(r, this));
        }

        /// <summary>
        /// The order of the checks matters: once an ID is found in one collection, later
        /// collections are not searched, so a resource listed in two places gets the providers of
        /// the earlier one.
        /// </summary>
        private SolutionImportResource CreateSolutionImportResource(Guid resourceId)
        {
            var dataSourceResource = _solutionModelResources.DataSourceResources.FirstOrDefault(r => r.Id == resourceId);
            if (dataSourceResource is not null)
            {
                // Data sources get a provider over their sub-resources, plus the parent provider
                // that every branch below also includes.
                return new SolutionImportResource(dataSourceResource, new IResourceDependenciesProvider[]
                {
                    new DataSourceSubResourceDependenciesProvider(dataSourceResource, _solutionModelResources),
                    new ParentResourceDependenciesProvider(dataSourceResource),
                });
            }

            var pipelineResource = _solutionModelResources.PipelineResources.FirstOrDefault(r => r.Id == resourceId);
            if (pipelineResource is not null)
            {
                // Pipelines get the largest provider set: data source, pipeline and common output
                // template dependencies in addition to the parent.
                return new SolutionImportResource(pipelineResource, new IResourceDependenciesProvider[]
                {
                    new ParentResourceDependenciesProvider(pipelineResource),
                    new PipelineResourceDataSourceDependenciesProvider(pipelineResource, _loaderDataSourceReferenceFinder),
                    new PipelineResourcePipelineDependenciesProvider(pipelineResource, _pipelineDependenciesProvider, _pipelineReferenceFactory, _templateReferenceHydrater),
                    new CommonOutputTemplateResourceDependenciesProvider(pipelineResource, _commonOutputStepProvider),
                });
            }

            var processScriptResource = _solutionModelResources.ProcessScriptResources.FirstOrDefault(r => r.Id == resourceId);
            if (processScriptResource is not null)
            {
                return new SolutionImportResource(processScriptResource, new IResourceDependenciesProvider[]
                {
                    new ParentResourceDependenciesProvider(processScriptResource),
                    new ProcessScriptResourceDependenciesProvider(processScriptResource),
                });
            }

            // Analytics containers are searched before model containers, so if both hold the same
            // ID the analytics one is used. Matching is on the wrapped Resource's ID because these
            // entries are container resources, not plain resources.
            var queryPartContainerResource = _solutionAnalyticsResources.QueryPartContainerResources
                .Concat(_solutionModelResources.QueryPartContainerResources)
                .FirstOrDefault(r => r.Resource.Id == resourceId);
            if (queryPartContainerResource is not null)
            {
                // This provider keeps the container and the services it needs to hydrate
                // pipelines; its costly work is deferred until its Dependencies are enumerated.
                var queryPartContainerDependenciesProvider = new QueryPartContainerDependenciesProvider(
                    queryPartContainerResource, 
                    _solutionModelResources,
                    _pipelineCubeObjects,
                    _queryContainerCubeObjects,
                    _pipelineHydrater,
                    _pipelineReferenceFactory,
                    _dataSourceReferenceFactory,
                    _queryPartPipelineCubeObjectsProvider,
                    _pipelineCreatesCubeObjectsJudge,
                    _processScriptReferenceFactory,
                    _templateReferenceHydrater,
                    _optimizeForWarehouseReportingProvider);
                // The wrapped Resource, not the container resource, becomes the import resource,
                // while the container itself stays with its own provider.
                return new SolutionImportResource(queryPartContainerResource.Resource, new IResourceDependenciesProvider[]
                {
                    new ParentResourceDependenciesProvider(queryPartContainerResource.Resource),
                    new ResourcePointersDependenciesProvider(queryPartContainerResource.Resource), 
                    queryPartContainerDependenciesProvider,
                });
            }

            // Roles are matched against their own collection before the general fallback and
            // report parent and pointer dependencies.
            var modelRoleResource = _solutionModelResources.RoleResources.FirstOrDefault(r => r.Id == resourceId);
            if (modelRoleResource is not null)
            {
                return new SolutionImportResource(modelRoleResource, new IResourceDependenciesProvider[]
                {
                    new ParentResourceDependenciesProvider(modelRoleResource),
                    new ResourcePointersDependenciesProvider(modelRoleResource),
                });
            }

            // This is the fallback for any other resource: model sub-resources are searched before
            // analytics resources, and only parent and pointer dependencies are reported.
            var resource = _solutionModelResources.AllModelSubResources
                .Concat(_solutionAnalyticsResources.AllResources)
                .FirstOrDefault(r => r.Id == resourceId);
            if (resource is not null)
            {
                return new SolutionImportResource(resource, new IResourceDependenciesProvider[]
                {
                    new ParentResourceDependenciesProvider(resource),
                    new ResourcePointersDependenciesProvider(resource),
                });
            }

            // No collection holds the ID, and Create passes this null on to Safe.
            return null;
        }
    }
}
