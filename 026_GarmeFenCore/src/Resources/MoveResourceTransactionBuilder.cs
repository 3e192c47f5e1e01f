/*
 * Builds move transactions from the repository and resource service the container injects. It has
 * no With methods, so every transaction it builds gets those same two collaborators.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources
{
    [InstancePerDependency(As = new[] { typeof(IMoveResourceTransactionBuilder) })]
    public class MoveResourceTransactionBuilder : IMoveResourceTransactionBuilder
    {
        private readonly IResourceRepository resourceRepository;
        private readonly IInsecureResourceService resourceService;

        public MoveResourceTransactionBuilder(IResourceRepository resourceRepository, IInsecureResourceService resourceService)
        {
            this.resourceRepository = resourceRepository;
            this.resourceService = resourceService;
        }

        // Each call returns a new transaction.
        public IMoveResourceTransaction Build() => new MoveResourceTransaction(resourceRepository, resourceService);
    }
}
