#nullable enable
using System.Collections.Generic;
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

        /// <summary>
        /// Creates each published file in the repository, under the folder its Parent names.
        /// </summary>
        public void Distribute(IEnumerable<Blob> resources)
        {
            foreach (var resource in resources)
                resourceRepository.Create(resource);
        }
    }
}
