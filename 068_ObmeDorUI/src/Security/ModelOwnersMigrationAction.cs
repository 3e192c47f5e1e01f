/*
 * Transfers model ownership from one user to another across every organization. For each
 * organization it searches all model resources and loads each one for writing. When the old user
 * is among a model's owners, it removes that user by id, adds the new user, and saves the model
 * through the system repository. Models the old user does not own are loaded but not saved.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Security
{
    [SingleInstance(AsImplementedInterfaces = false)]
    public class ModelOwnersMigrationAction : IUserMigrationAction
    {
        private readonly IPersistenceManager persistenceManager;
        private readonly IInsecureResourceService insecureResourceService;
        private readonly ISystemResourceRepository resourceRepository;

        public ModelOwnersMigrationAction(IPersistenceManager persistenceManager, IInsecureResourceService insecureResourceService, ISystemResourceRepository resourceRepository)
        {
            this.persistenceManager = persistenceManager;
            this.insecureResourceService = insecureResourceService;
            this.resourceRepository = resourceRepository;
        }
        
        public void Do(User fromUser, User newUser, ILogger logger)
        {
            MigrateModelOwners(fromUser, newUser, logger);
        }

        private void MigrateModelOwners(User fromUser, User toUser, ILogger logger)
        {
            foreach (var organization in persistenceManager.AllOrganizations)
            {
                // The filter restricts the search to ModelResource entries, so the
                // GetForWrite<ModelResource> call below is given only model ids.
                foreach (var resourceInfo in insecureResourceService.SearchAllResourceProperties(organization.TypedId, new ResourceTypeFilter([typeof(ModelResource)])))
                {
                    var modelResource = insecureResourceService.GetForWrite<ModelResource>(resourceInfo.Id);
         
                    // Membership is tested with the User object, while removal goes by UserId. The
                    // save follows both owner changes, so each affected model is written once.
                    if (modelResource.ModelOwners.Contains(fromUser))
                    {
                        logger.Information("Found existing model owner on model {ModelName}, replacing with new user", modelResource.Name);
                        modelResource.RemoveModelOwner(fromUser.UserId);
                        modelResource.AddModelOwner(toUser);
                        resourceRepository.SystemSave(modelResource);
                    }                    
                }
            }
        }
    }
}
