/*
 * Lists the properties of resources under the model found by the injected model resource provider,
 * grouped by kind: pipelines, data sources, roles, process scripts, calculations, common pipeline
 * definitions, and Tableau data sources and workbooks. Each getter runs a new search through the
 * contextual resource service and returns the result as a new list.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using ObmeDor.UI.Helper;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// A new instance is created for each dependency, so each consumer gets its own provider.
    /// </summary>
    [InstancePerDependency(As =new[]{typeof(IDesignModelSubResourcePropertiesProvider)})]
    public class ModelSubResourcePropertiesProvider:IDesignModelSubResourcePropertiesProvider
    {
        private readonly IModelResourceProvider m_modelResourceProvider;
        private readonly IContextualResourceService m_contextualResourceService;

        public ModelSubResourcePropertiesProvider(IModelResourceProvider modelResourceProvider, IContextualResourceService contextualResourceService)
        {
            m_modelResourceProvider=modelResourceProvider;
            m_contextualResourceService=contextualResourceService;
        }

        #region IModelSubResourcePropertiesProvider Members

        public IReadOnlyList<ResourceProperties> Pipelines
        {
            // ToList materialises the search, so the caller holds a fixed snapshot rather than a
            // query that runs again.
            get { return GetPropertiesFor<PipelineResource>().ToList(); }
        }

        public IReadOnlyList<ResourceProperties> DataSources
        {
            get { return GetPropertiesFor<DataSourceResource>().ToList(); }
        }

        public IReadOnlyList<ResourceProperties> Roles
        {
            get { return GetPropertiesFor<ModelRoleResource>().ToList(); }
        }

        public IReadOnlyList<ResourceProperties> ProcessScripts
        {
            get { return GetPropertiesFor<ProcessScriptResource>().ToList(); }
        }

        public IReadOnlyList<ResourceProperties> Calculations
        {
            // Calculations merges two resource types into one list, with the calculated members
            // first and the named sets after them.
            get { return GetPropertiesFor<PelvazoCalculatedMember>().Concat(GetPropertiesFor<PelvazoNamedSet>()).ToList(); }
        }

        public IReadOnlyList<ResourceProperties> CommonPipelineDefinitions
        {
            get { return GetPropertiesFor<CommonPipelineDefinitionResource>().ToList(); }
        }

        public IReadOnlyList<ResourceProperties> TableauDatasources
        {
            get { return GetPropertiesFor<TableauDataSourceBlob>().ToList(); }
        }

        public IReadOnlyList<ResourceProperties> TableauWorkbooks
        {
            get { return GetPropertiesFor<TableauWorkbookBlob>().ToList(); }
        }

        #endregion

        private IEnumerable<ResourceProperties> GetPropertiesFor<T>() where T:Resource
        {
            // The model resource is looked up again on every call. The search covers all
            // descendants of that model, not only direct children, filtered to type T.
            return m_contextualResourceService.SearchDescendantResourceProperties(m_modelResourceProvider.FindModelResource().Id, 
                new CachedResourceTypeFilter<T>());
        }

    }
}
