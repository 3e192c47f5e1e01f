/*
 * Handles persisting, importing and pasting of calculated member resources through one shared
 * instance registered for both handler interfaces. All behaviour comes from the base
 * InheritCubeConnectionOnPersistHandler, which receives the ancestry, type-info and resource
 * services plus a private inner handler.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Drillthrough;
using GarmeFen.Resources.DataSources;
using Pelvazo.Query.QueryParts;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Modules
{
    [SingleInstance(As = new[] {typeof(IResourcePersistHandler<PelvazoCalculatedMember>), typeof(IResourceImportOrPasteHandler<PelvazoCalculatedMember>)})]
    public class PelvazoCalculatedMemberResourceOnPersistHandler : InheritCubeConnectionOnPersistHandler<PelvazoCalculatedMember>
    {
        public PelvazoCalculatedMemberResourceOnPersistHandler(IResourceAncestryService ancestryService, IResourceTypeInfoManager resourceTypeInfoManager, IInsecureResourceService insecureResourceService)
            : base(ancestryService, resourceTypeInfoManager, insecureResourceService, new InnerPersistHandler()) {}

        // Adds nothing to RequiresACubeConnectionResourcePersistHandler; a new one is made in the
        // constructor call above.
        private class InnerPersistHandler : RequiresACubeConnectionResourcePersistHandler<PelvazoCalculatedMember>
        {
            public InnerPersistHandler()
            {
            }
        }
    }
}
