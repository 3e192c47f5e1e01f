/*
 * Finds a model's resource, draft or published, by the model id stored in its extended properties
 * rather than by resource id. Each organization is searched in turn with the user's permissions
 * via the secure resource service, and the first resource properties whose ModelId matches are
 * returned, or null when none do. Because SelectMany and FirstOrDefault are lazy, organizations
 * after the first match are not searched. The full resource is then loaded by its resource id
 * through the insecure resource service, which runs only after the permission-checked search has
 * found it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Helper;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[] { typeof(IModelResourceLocator) })]
    public class ModelResourceLocator : IModelResourceLocator
    {
        private readonly IPersistenceManager _persistenceManager;
        private readonly ISecureResourceService _secureResourceService;
        private readonly IInsecureResourceService _insecureResourceService;

        public ModelResourceLocator(
            IPersistenceManager persistenceManager,
            ISecureResourceService secureResourceService,
            IInsecureResourceService insecureResourceService
            )
        {
            _persistenceManager = persistenceManager;
            _secureResourceService = secureResourceService;
            _insecureResourceService = insecureResourceService;
        }

        // Returns the draft model resource; the permission check happens in the properties search,
        // before the read by id.
        public ModelResource GetModelResource(Guid modelId, User user)
        {
            return GetModelResourceProperties(modelId, user)
                .Safe(m => _insecureResourceService.GetForRead<ModelResource>(m.Id));
        }

        // Same flow as GetModelResource, but it only considers resources of the published model
        // type.
        public PublishedModelResource GetPublishedModelResource(Guid modelId, User user)
        {
            return GetPublishedModelResourceProperties(modelId, user)
                .Safe(m => _insecureResourceService.GetForRead<PublishedModelResource>(m.Id));
        }

        // Matching compares the ModelId from the ModelResourceProperties extension against the
        // requested id, so the result is the first match across all organizations.
        public ResourceProperties GetModelResourceProperties(Guid modelId, User user)
        {
            return _persistenceManager.AllOrganizations.SelectMany(organization => GetModelResourcesForOrganization(organization, user))
                .FirstOrDefault(mrp => mrp.ExtendedProperties.OfTypeOrDefault<ModelResourceProperties>().ModelId == modelId);
        }

        private ResourceProperties GetPublishedModelResourceProperties(Guid modelId, User user)
        {
            return _persistenceManager.AllOrganizations.SelectMany(organization => GetPublishedModelResourcesForOrganization(organization, user))
                .FirstOrDefault(mrp => mrp.ExtendedProperties.OfTypeOrDefault<ModelResourceProperties>().ModelId == modelId);
        }

        // The type filter limits the search to draft model resources within one organization.
        private IEnumerable<ResourceProperties> GetModelResourcesForOrganization(Organization organization, User user)
        {
            return _secureResourceService.SearchAllResourceProperties(organization.TypedId, user, ResourceTypeFilter.For<ModelResource>());
        }
        
        private IEnumerable<ResourceProperties> GetPublishedModelResourcesForOrganization(Organization organization, User user)
        {
            return _secureResourceService.SearchAllResourceProperties(organization.TypedId, user, ResourceTypeFilter.For<PublishedModelResource>());
        }
    }
}
