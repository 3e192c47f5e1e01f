/*
 * Maps a cube connection to the model resource behind it in two steps: the id finder turns the
 * connection into a model id, then every organization's model resources are searched for one whose
 * model properties carry that id. Either step can come up empty, and then null is returned.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Query;
using Pelvazo.Query.ModelLinking;

namespace ObmeDor.UI.ExcelAddIn
{
    /// <summary>
    /// Locates model resources based on the cube connection
    /// </summary>
    [InstancePerDependency(As = new[] {typeof(ICubeToModelResourceLocator)})]
    public class CubeToModelResourceLocator : ICubeToModelResourceLocator
    {
        private readonly ICubeToIdFinder _cubeToModelLocator;
        private readonly IPersistenceManager _persistenceManager;
        private readonly IUserResourceService _resourceService;

        public CubeToModelResourceLocator(ICubeToIdFinder cubeToModelLocator, IPersistenceManager persistenceManager, IUserResourceService resourceService)
        {
            _cubeToModelLocator = cubeToModelLocator;
            _persistenceManager = persistenceManager;
            _resourceService = resourceService;
        }

        public ModelResource? GetModelResource(ICubeConnectionInfo connection)
        {
            var modelId = _cubeToModelLocator.GetModelId(connection);
            if (modelId == null)
            {
                return null;
            }

            return InnerGetModelResource(modelId.Value);
        }

        // Walks organizations in the order AllOrganizations gives them and, because the LINQ chain
        // is lazy, stops at the first match, so a second resource with the same model id is never
        // seen. The final as-cast yields null when nothing matches.
        private ModelResource? InnerGetModelResource(Guid modelId)
        {
            return _persistenceManager.AllOrganizations
                .SelectMany(o => _resourceService.SearchAllResources(o.TypedId, ResourceTypeFilter.For<ModelResource>()))
                .FirstOrDefault(modelResource => modelResource.Properties.ExtendedProperties!.OfTypeOrDefault<ModelResourceProperties>().ModelId == modelId)
                as ModelResource;
        }
    }
}
