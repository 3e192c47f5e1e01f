/*
 * Builds an ImportSet from raw bytes. The injected factory turns the bytes into a disconnected
 * resource set, and every resource in it is given a fresh Guid. The upgrader then removes
 * non-exportable resources, and the set is paired with them in the result.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.ImportExport;

namespace GarmeFen.Resources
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
            var disconnectedResourceSet = disconnectedResourceSetFactory.Create(data);

            // Generate new resource ids during import so that we don't overwrite any resource with the same id on the server.
            foreach (var resource in disconnectedResourceSet.AllResources)
            {
                // The whole AllResources collection is passed with each new id, so references to
                // the old id elsewhere in the set can be updated too.
                ResourceHelper.UpdateIdAndReferences(disconnectedResourceSet.AllResources, resource, Guid.NewGuid());
            }

            // Ids are renewed before the upgrade, so the invalid resources returned also carry
            // their new ids.
            var invalidResources = new DisconnectedResourceSetUpgrader(disconnectedResourceSet).EnsureUpgraded();
            return new ImportSet(disconnectedResourceSet, invalidResources);
        }
    }
}
