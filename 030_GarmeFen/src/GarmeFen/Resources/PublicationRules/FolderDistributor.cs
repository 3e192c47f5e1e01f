#nullable enable
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.PublicationRules
{
    /// <summary>
    /// Keeps the resource repository it was constructed with.
    /// </summary>
    public class FolderDistributor : IFolderDistributor
    {
        private IResourceRepository resourceRepository;

        public FolderDistributor(IResourceRepository resourceRepository)
        {
            this.resourceRepository = resourceRepository;
        }
    }
}
