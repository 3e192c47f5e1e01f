/*
 * Passes reads on to an injected resource service and sends deletes to the global persistence
 * manager. Autofac creates a new instance for each dependency.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources
{
    [InstancePerDependency]
    public class InsecureResourceRepository : IInsecureResourceRepository
    {
        private IInsecureResourceService _insecureResourceService;

        public InsecureResourceRepository(IInsecureResourceService insecureResourceService)
        {
            _insecureResourceService = insecureResourceService;
        }

        public Resource GetForRead(System.Guid id)
        {
            return _insecureResourceService.GetResourceForRead(id);
        }

        public void Delete(Resource resource)
        {
            // If there is no current user, a null user id is passed along with the deletion.
            PersistenceSettings.Manager.DeleteResource(resource, Security.User.CurrentUser?.UserId);
        }
    }
}
