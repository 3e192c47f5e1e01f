/*
 * Builds an import set from serialized bytes. The bytes become a disconnected resource set, each
 * resource gets a fresh Guid with references rewritten, and the upgraded set is paired with the
 * resources the upgrade dropped.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.ImportExport;
using Pelvazo.Web.Core.Resources;
using System;

namespace Pelvazo.Web.Core.Resources
{
    [SingleInstance(As = new[] { typeof(IImportSetFactory) })]
    public class ImportSetFactory : IImportSetFactory
    {
        private readonly IDisconnectedResourceSetFactory disconnectedResourceSetFactory;

        public ImportSetFactory(IDisconnectedResourceSetFactory disconnectedResourceSetFactory)
        {
            this.disconnectedResourceSetFactory = disconnectedResourceSetFactory;
        }
        
        public ImportSet Create(byte[] data)
        {
            var resourceSet = disconnectedResourceSetFactory.Create(data);
            foreach (var resource in resourceSet.AllResources)
            {
                // References to the old id in all resources of the set are updated to the new
                // Guid.
                ResourceHelper.UpdateIdAndReferences(resourceSet.AllResources, resource, Guid.NewGuid());
            }
            // Runs after re-identification, so dropped resources carry their new ids.
            var resourcesOfInvalidTypes = new DisconnectedResourceSetUpgrader(resourceSet).EnsureUpgraded();
            return new ImportSet(resourceSet, resourcesOfInvalidTypes);
        }
    }
}
