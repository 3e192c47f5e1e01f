/*
 * Gives typed, cached views over a solution's model resources: pipelines, data sources, process
 * scripts, roles, Tableau workbook blobs, query part containers, the single model resource, and
 * the remaining sub-resources. Each list is filtered from the provider's ModelResources on first
 * access through its own Lazy, then reused. The solution resource supplies the solution name and
 * the primary data source id. That id picks the primary data source, and the data source's id then
 * finds its stored file blob among the sub-resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;
using Pelvazo.Query;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class SolutionModelResources : ISolutionModelResources
    {
        private readonly ISolutionResourcesProvider _solutionResourcesProvider;
        private readonly SolutionResource _solutionResource;
        private readonly Lazy<IReadOnlyList<PipelineResource>> _pipelineResources;
        private readonly Lazy<IReadOnlyList<DataSourceResource>> _dataSourceResources;
        private readonly Lazy<IReadOnlyList<Resource>> _allModelSubResources;
        private readonly Lazy<IReadOnlyList<ProcessScriptResource>> _processScriptResources;
        private readonly Lazy<IReadOnlyList<QueryPartContainerResource>> _queryPartContainerResources;
        private readonly Lazy<IReadOnlyList<ModelRoleResource>> _roleResources;
        private readonly Lazy<IReadOnlyList<TableauWorkbookBlob>> _tableauWorkbooks;
        private readonly Lazy<ModelResource> _modelResource;

        /// <summary>
        /// Only wires up the Lazy fields; nothing is read from the provider until a property is
        /// first used.
        /// </summary>
        public SolutionModelResources(ISolutionResourcesProvider solutionResourcesProvider, SolutionResource solutionResource)
        {
            _solutionResourcesProvider = solutionResourcesProvider;
            _solutionResource = solutionResource;
            _pipelineResources = new(GetPipelineResources);
            _dataSourceResources = new(GetDataSourceResources);
            _allModelSubResources = new(GetAllModelSubResources);
            _processScriptResources = new(GetProcessScriptResources);
            _queryPartContainerResources = new(GetQueryPartContainerResources);
            _roleResources = new(GetRoleResources);
            _tableauWorkbooks = new(GetTableauWorkbooks);
            _modelResource = new(GetModelResource);
        }

        /// <summary>
        /// Read from the solution resource on each access, not cached.
        /// </summary>
        public string SolutionKey => _solutionResource.Properties.SolutionName;

        public IReadOnlyList<PipelineResource> PipelineResources => _pipelineResources.Value;

        private IReadOnlyList<PipelineResource> GetPipelineResources()
        {
            return _solutionResourcesProvider.ModelResources.OfType<PipelineResource>().ToList();
        }

        public IReadOnlyList<DataSourceResource> DataSourceResources => _dataSourceResources.Value;

        private IReadOnlyList<DataSourceResource> GetDataSourceResources()
        {
            return _solutionResourcesProvider.ModelResources.OfType<DataSourceResource>().ToList();
        }

        public IReadOnlyList<ProcessScriptResource> ProcessScriptResources => _processScriptResources.Value;

        private IReadOnlyList<ProcessScriptResource> GetProcessScriptResources()
        {
            return _solutionResourcesProvider.ModelResources.OfType<ProcessScriptResource>().ToList();
        }

        /// <summary>
        /// Not cached, so it is searched on each read. It yields null when no data source has the
        /// primary id, and SingleOrDefault throws if two do.
        /// </summary>
        public DataSourceResource PrimaryDataSource => DataSourceResources.SingleOrDefault(r => r.Id == _solutionResource.PrimaryDataSourceId);

        public ModelResource ModelResource => _modelResource.Value;

        private ModelResource GetModelResource()
        {
            // Single throws unless exactly one ModelResource is present, so a model with none or
            // two fails on first access.
            return _solutionResourcesProvider.ModelResources.OfType<ModelResource>().Single();
        }

        public IReadOnlyList<Resource> AllModelSubResources => _allModelSubResources.Value;

        private IReadOnlyList<Resource> GetAllModelSubResources()
        {
            // Keeps every model resource except the model resource itself, model analytics
            // resources and role resources. The fully qualified name is needed because, inside
            // this class, ModelResource alone refers to the property of that name rather than the
            // type.
            return _solutionResourcesProvider.ModelResources.Where(r => r is not ObmeDor.UI.Resources.ModelResource && r is not ModelAnalyticsResource && r is not ModelRoleResource)
                                             .ToList();
        }

        public IReadOnlyList<ModelRoleResource> RoleResources => _roleResources.Value;

        private IReadOnlyList<ModelRoleResource> GetRoleResources()
        {
            return _solutionResourcesProvider.ModelResources.OfType<ModelRoleResource>().ToList();
        }

        public IReadOnlyList<TableauWorkbookBlob> TableauWorkbooks => _tableauWorkbooks.Value;

        private IReadOnlyList<TableauWorkbookBlob> GetTableauWorkbooks()
        {
            return _solutionResourcesProvider.ModelResources.OfType<TableauWorkbookBlob>().ToList();
        }

        public IReadOnlyList<QueryPartContainerResource> QueryPartContainerResources => _queryPartContainerResources.Value;

        private IReadOnlyList<QueryPartContainerResource> GetQueryPartContainerResources()
        {
            // Pairs each resource that implements IQueryPartContainer with that typed view of
            // itself; the cast cannot fail because it follows the same type test.
            return _solutionResourcesProvider.ModelResources
                                             .Where(r => r is IQueryPartContainer)
                                             .Select(r => new QueryPartContainerResource(r, (IQueryPartContainer) r))
                                             .ToList();
        }

        public Maybe<Blob> PrimaryDataSourceStoredFileBlob()
        {
            // Each call re-resolves the primary data source, then uses Maybe to look up the blob
            // stored under it.
            return PrimaryDataSource.Maybe(GetDataSourceBlob);
        }

        private Blob GetDataSourceBlob(DataSourceResource dataSourceResource)
        {
            // The stored file is the first blob among the sub-resources whose ParentId equals the
            // data source's id; with no such blob, FirstOrDefault yields null.
            return AllModelSubResources.OfType<Blob>().FirstOrDefault(r => r.ParentId == dataSourceResource.Id);
        }
    }
}
