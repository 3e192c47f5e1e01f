/*
 * Builds a new Repository on each call from the three stored services and attaches the given
 * resource, so that resource is at once found by resource id and by domain id. Each repository
 * gets its own caches; repositories made here share no cached state.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Resources.Repository
{
    public class RepositoryFactory : IRepositoryFactory
    {
        private IResourceRepository resourceRepository;
        private IModelResourceProvider modelResourceProvider;
        private IInsecureResourceService insecureResourceService;

        public RepositoryFactory(IResourceRepository resourceRepository,
            IModelResourceProvider modelResourceProvider,
            IInsecureResourceService insecureResourceService)
        {
            this.resourceRepository = resourceRepository;
            this.modelResourceProvider = modelResourceProvider;
            this.insecureResourceService = insecureResourceService;
        }

        public IRepository CreateForResource(IModellerResource<IDomainState> resource)
        {
            var result = new Repository(resourceRepository, modelResourceProvider, insecureResourceService);
            result.Attach(resource);
            return result;
        }
    }
}
