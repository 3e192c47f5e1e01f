/*
 * Before a process script resource is imported or pasted, this checks whether another script under
 * the same model already carries the same domain id, and if so gives the incoming script a new
 * one. The model is found by searching up from the destination root, falling back to the script's
 * own ancestors. If neither search finds a model, GetModelResource throws
 * ModelResourceNotFoundException. The post-import hook does no work and returns false.
 */
using System.Linq;
using Autofac.AttributeExtensions;

using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;
using Pelvazo.Serialization;
namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[] { typeof(IResourceImportOrPasteHandler<ProcessScriptResource>) })]
    public class ProcessScriptImportOrPasteHandler : IResourceImportOrPasteHandler<ProcessScriptResource>
    {
        private readonly IInsecureResourceService _resourceService;

        public ProcessScriptImportOrPasteHandler(IInsecureResourceService insecureResourceService)
        {
            _resourceService = insecureResourceService;
        }

        public void OnPreImportOrPaste(ProcessScriptResource resource, PasteSource source, Resource destinationRoot)
        {
            var properties = new ModelSubResourcePropertiesProvider(new ModelResourceModelResourceProvider(destinationRoot
                .FindResourceInAncestors<ModelResource>(_resourceService)
                .Or(() => GetModelResource(resource))), _resourceService);
            // Entries with the incoming resource's own id are dropped so the script is not matched
            // against itself; the rest are compared by the domain id kept in their extended
            // properties.
            var duplicatedScripts = properties
                .ProcessScripts
                .Where(r => r.Id != resource.Id)
                .Select(p => p.ExtendedProperties.Value)
                .Cast<ProcessScriptResourceProperties>()
                .ToArray()
                .Where(p => p.DomainId == resource.Data.Id);

            if (duplicatedScripts.Any())
            {
                // duplicate situation - generate new ids
                resource.Data.RegenerateId();
                // Copies the regenerated data id into the extended properties so both hold the
                // same value; otherwise the properties would keep the old, duplicated id.
                resource.Properties.ExtendedProperties.OfTypeOrDefault<ProcessScriptResourceProperties>().DomainId =
                    resource.Data.Id;
            }
        }

        public bool OnPostImportOrPaste(ProcessScriptResource resource, PasteSource source,
            ConflictResolution conflictResolution)
        {
            return false;
        }

        private ModelResource GetModelResource(ProcessScriptResource resource)
        {
            return resource
                .FindResourceInAncestors<ModelResource>(_resourceService)
                .Or(() => throw new ModelResourceNotFoundException());
        }
    }
}
