/*
 * Moves creator and last-modifier references from one user to another on every resource of every
 * organization. A check on each search result's properties decides whether the resource is opened
 * for write. The loaded resource is then checked and updated field by field and saved through
 * SystemSave.
 */
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Serilog;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Helpers.Authentication
{
    [SingleInstance(AsImplementedInterfaces = false)]
    public class ResourcePropertiesUsersMigrationAction : IUserMigrationAction
    {
        private readonly IPersistenceManager _persistenceManager;
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly ISystemResourceRepository _resourceRepository;

        public ResourcePropertiesUsersMigrationAction(
            IPersistenceManager persistenceManager,
            IInsecureResourceService insecureResourceService,
            ISystemResourceRepository resourceRepository)
        {
            _persistenceManager = persistenceManager;
            _insecureResourceService = insecureResourceService;
            _resourceRepository = resourceRepository;
        }

        public void Do(User fromUser, User newUser, ILogger logger)
        {
            MigrateResourceProperties(fromUser, newUser, logger);
        }

        private void MigrateResourceProperties(User fromUser, User toUser, ILogger logger)
        {
            foreach (Organization organization in _persistenceManager.AllOrganizations)
            {
                // No type filter is passed here, unlike the publication rule migration, so
                // resources of every type are scanned.
                foreach (ResourceProperties resourceProps in _insecureResourceService.SearchAllResourceProperties(organization.TypedId))
                {
                    // Checking the search results first means only resources that name the old
                    // user are loaded for write.
                    if (resourceProps.CreatedBy == fromUser || resourceProps.ModifiedBy == fromUser)
                    {
                        var resource = _insecureResourceService.GetForWrite<Resource>(resourceProps.Id);
                        // Each field is checked again on the loaded resource so that only a
                        // matching field is replaced; a resource both created and modified by the
                        // old user gets both fields changed.
                        if (resource.CreatedBy == fromUser)
                        {
                            logger.Information("Migrating created by user on resource {ResourceName}", resource.Name);
                            resource.CreatedBy = toUser;
                        }
                        
                        if (resource.Properties.ModifiedBy == fromUser)
                        {
                            logger.Information("Migrating modified by user on resource {ResourceName}", resource.Name);
                            resource.Properties.ModifiedBy = toUser;
                        }

                        // Saved whenever the property check matched, even if neither re-check on
                        // the loaded resource changed anything.
                        _resourceRepository.SystemSave(resource);
                    }
                }
            }
        }
    }
}
