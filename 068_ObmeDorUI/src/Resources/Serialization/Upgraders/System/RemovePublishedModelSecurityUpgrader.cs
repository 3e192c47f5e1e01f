/*
 * A system upgrader tied to database version 15 makes each published model share its parent
 * model's security policy. For every organization it finds all model resources and then each
 * model's PublishedModelResource children. Any child whose policy id differs gets the model's
 * policy, stops being a policy root and is saved through the system repository. A failure for one
 * model is logged with its default-culture name and the loop continues, unless AlwaysThrow says to
 * rethrow.
 */
using System;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.System
{
    [SingleInstance(As = new[] { typeof(ISystemUpgrader) })]
    public class RemovePublishedModelSecurityUpgrader : ISystemUpgrader
    {
        private readonly IPersistenceManager _persistence;
        private readonly ISystemResourceRepository _resourceRepository;
        private readonly ILogger _logger;

        public RemovePublishedModelSecurityUpgrader(IPersistenceManager persistence,
            ISystemResourceRepository resourceRepository,
            ILogger logger)
        {
            _persistence = persistence;
            _resourceRepository = resourceRepository;
            _logger = logger;
        }

        public void Upgrade()
        {
            _persistence.AllOrganizations.ForEach(UpgradeOrganizationResources);
        }

        private void UpgradeOrganizationResources(Organization organization)
        {
            _persistence.SearchAllResourceProperties(organization.Id, new CachedResourceTypeFilter<global::ObmeDor.UI.Resources.ModelResource>())
                .ForEach(ClearPublishedModelSecurity);
        }

        private void ClearPublishedModelSecurity(ResourceProperties modelResourceProperties)
        {
            // Catching per model keeps one broken model from stopping the rest; children saved
            // before the failure stay saved.
            try
            {
                _persistence.SearchChildResources(modelResourceProperties.Id, new CachedResourceTypeFilter<PublishedModelResource>())
                    .ForEach(r => ClearSecurityAndSave(r, modelResourceProperties));
            }
            catch (Exception e)
            {
                if (e.AlwaysThrow())
                    throw;
                _logger.Warning(e, "Failed to upgrade (clear security) for published model of model: {model}",
                    modelResourceProperties.Name.DefaultCultureValue);
            }
        }

        private void ClearSecurityAndSave(Resource publishedModelResource, ResourceProperties modelResourceProperties)
        {
            // Comparing ids skips children already on the model's policy, so a second run saves
            // nothing.
            if (publishedModelResource.Policy.Id != modelResourceProperties.Policy.Id)
            {
                publishedModelResource.Policy = modelResourceProperties.Policy;
                publishedModelResource.IsPolicyRoot = false;
                _resourceRepository.SystemSave(publishedModelResource);
            }
        }

        public int FromDatabaseVersion => 15;
    }
}
