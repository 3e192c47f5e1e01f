/*
 * The published counterpart of the sub-resource lister. For the model whose properties come from
 * the injected provider, it searches the descendants of each published pipeline, data source,
 * role, process script and common pipeline definition type, plus the Tableau blob types, and
 * returns each result as a new list.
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
    /// A new instance is created for each dependency, and the factory in this document also
    /// constructs it directly.
    /// </summary>
    [InstancePerDependency(As =new[]{typeof(IPublishedModelSubResourcePropertiesProvider)})]
    public class PublishedModelSubResourcePropertiesProvider:IPublishedModelSubResourcePropertiesProvider
    {
        private readonly IModelResourcePropertiesProvider m_modelResourcePropertiesProvider;
        private readonly IContextualResourceService m_contextualResourceService;

        public PublishedModelSubResourcePropertiesProvider(IModelResourcePropertiesProvider modelResourcePropertiesProvider, IContextualResourceService contextualResourceService)
        {
            m_modelResourcePropertiesProvider=modelResourcePropertiesProvider;
            m_contextualResourceService=contextualResourceService;
        }

        public IReadOnlyList<ResourceProperties> Pipelines
        {
            get { return GetPropertiesFor<PublishedPipelineResource>().ToList(); }
        }

        public IReadOnlyList<ResourceProperties> DataSources
        {
            get { return GetPropertiesFor<PublishedDataSourceResource>().ToList(); }
        }

        public IReadOnlyList<ResourceProperties> Roles
        {
            get { return GetPropertiesFor<PublishedModelRoleResource>().ToList(); }
        }

        public IReadOnlyList<ResourceProperties> ProcessScripts
        {
            get { return GetPropertiesFor<PublishedProcessScriptResource>().ToList(); }
        }

        public IReadOnlyList<ResourceProperties> Calculations
        {
            // Calculations always comes back empty, without any search, and each read returns a
            // new empty list.
            get { return new List<ResourceProperties>(); }
        }

        public IReadOnlyList<ResourceProperties> CommonPipelineDefinitions
        {
            get { return GetPropertiesFor<PublishedCommonPipelineDefinitionResource>().ToList(); }
        }

        public IReadOnlyList<ResourceProperties> TableauDatasources
        {
            // The Tableau searches use the same blob types as the design-time provider.
            get { return GetPropertiesFor<TableauDataSourceBlob>().ToList(); }
        }

        public IReadOnlyList<ResourceProperties> TableauWorkbooks
        {
            get { return GetPropertiesFor<TableauWorkbookBlob>().ToList(); }
        }

        private IEnumerable<ResourceProperties> GetPropertiesFor<T>() where T:Resource
        {
            // The model id is taken from the model's properties rather than from a loaded model
            // resource, and the search covers all descendants of that id, filtered to type T.
            return m_contextualResourceService.SearchDescendantResourceProperties(m_modelResourcePropertiesProvider.FindModelResourceProperties().Id, 
                                                                                  new CachedResourceTypeFilter<T>());
        }
    }
}
