/*
 * Handles persisting, importing and pasting of named set resources through one shared instance
 * registered for both handler interfaces. All behaviour comes from the base
 * InheritCubeConnectionOnPersistHandler, given the three services and a private inner handler that
 * adds nothing to its own base.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Drillthrough;
using Pelvazo.Query.QueryParts;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Modules
{
    [SingleInstance(As = new[] { typeof(IResourcePersistHandler<PelvazoNamedSet>), typeof(IResourceImportOrPasteHandler<PelvazoNamedSet>) })]
    public class PelvazoNamedSetResourceOnPersistHandler : InheritCubeConnectionOnPersistHandler<PelvazoNamedSet>
    {
        public PelvazoNamedSetResourceOnPersistHandler(IResourceAncestryService ancestryService, IResourceTypeInfoManager resourceTypeInfoManager, IInsecureResourceService insecureResourceService)
            : base(ancestryService, resourceTypeInfoManager, insecureResourceService, new InnerPersistHandler()) {}

        private class InnerPersistHandler : RequiresACubeConnectionResourcePersistHandler<PelvazoNamedSet>
        {
            public InnerPersistHandler()
            {
            }
        }
    }
}
