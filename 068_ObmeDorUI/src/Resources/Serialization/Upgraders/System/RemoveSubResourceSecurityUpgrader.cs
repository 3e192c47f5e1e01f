/*
 * A system upgrader tied to database version 13 puts every resource below a model on the model's
 * own security policy. It walks all organizations, each one's model resources and every descendant
 * of each model. A descendant whose policy id differs gets the model's policy, is marked as not a
 * policy root and is saved with SystemSave. An exception for one model is logged and the walk
 * continues, except when AlwaysThrow says to rethrow.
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
    public class RemoveSubResourceSecurityUpgrader : ISystemUpgrader
    {
        private readonly IPersistenceManager _persistence;
        private readonly ISystemResourceRepository _resourceRepository;
        private readonly ILogger _logger;

        public RemoveSubResourceSecurityUpgrader(IPersistenceManager persistence,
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
            _persistence.SearchAllResourceProperties(organization.Id,
                    new CachedResourceTypeFilter<global::ObmeDor.UI.Resources.ModelResource>())
                .ForEach(ClearDescendantSecurity);
        }

        private void ClearDescendantSecurity(ResourceProperties modelResourceProperties)
        {
            try
            {
                // No type filter is passed, so descendants of every kind and depth are reset, not
                // only published models.
                _persistence.SearchDescendantResources(modelResourceProperties.Id)
                    .ForEach(r => ClearSecurityAndSave(r, modelResourceProperties));
            }
            catch(Exception e)
            {
                if (e.AlwaysThrow())
                    throw;
                _logger.Warning(e, "Failed to upgrade (clear security) for model subresources: {model}",
                    modelResourceProperties.Name.DefaultCultureValue);
            }
        }

        private void ClearSecurityAndSave(Resource resource, ResourceProperties modelResourceProperties)
        {
            // Resources already on the model's policy id are left alone and no save is issued for
            // them.
            if (resource.Policy.Id != modelResourceProperties.Policy.Id)
            {
                resource.Policy = modelResourceProperties.Policy;
                resource.IsPolicyRoot = false;
                _resourceRepository.SystemSave(resource);
            }
        }

        public int FromDatabaseVersion => 13;
    }
}
