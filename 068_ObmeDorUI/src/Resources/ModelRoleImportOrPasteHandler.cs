/*
 * Gives a model role being imported or pasted a fresh domain id when another role of the same
 * model already uses its current one. It finds the model by searching the ancestors of the
 * destination, falling back to the ancestors of the role itself. It then reads the other roles'
 * properties and regenerates the id on a clash.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;
using Pelvazo.Primitives;
using ResourceHelper = ObmeDor.UI.Helper.ResourceHelper;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Model role resource import or paste handler.
    /// This handler assures that we don't have a model role resource with an same domain id.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceImportOrPasteHandler<ModelRoleResource>) })]
    public class ModelRoleImportOrPasteHandler : IResourceImportOrPasteHandler<ModelRoleResource>
    {
        private IInsecureResourceService _insecureResourceService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelRoleImportOrPasteHandler"/> class
        /// </summary>
        public ModelRoleImportOrPasteHandler(IInsecureResourceService insecureResourceService)
        {
            _insecureResourceService = insecureResourceService;
        }

        /// <inheritdoc />
        public void OnPreImportOrPaste(ModelRoleResource resource, PasteSource source, Resource destinationRoot)
        {
            // If neither search finds a model, GetModelResource throws
            // ModelResourceNotFoundException and the import or paste fails.
            var propertiesProvider = new ModelSubResourcePropertiesProvider(new ModelResourceModelResourceProvider(ResourceHelper.FindResourceInAncestors<ModelResource>(destinationRoot, _insecureResourceService).Or(() => GetModelResource(resource))), _insecureResourceService);
            // Roles with this resource's own id are excluded, so a role is never compared with
            // itself. For example, pasting a role with domain id X next to a role whose DomainId
            // is X regenerates the id.
            if (propertiesProvider.Roles.Where(r => r.Id != resource.Id).Select(p => p.ExtendedProperties.Value).Cast<ModelRoleResourceProperties>().ToArray().Where(p => p.DomainId == (Guid)resource.Data.Id).Any())
            {
                resource.Data.RegenerateId();
                // The new id is also written to the resource properties, so later clash checks
                // read the current id.
                ResourcePropertiesHelper.OfTypeOrDefault<ModelRoleResourceProperties>(resource.Properties.ExtendedProperties).DomainId = (Guid)resource.Data.Id;
            }
        }

        /// <inheritdoc />
        public bool OnPostImportOrPaste(ModelRoleResource resource, PasteSource source, ConflictResolution conflictResolution)
        {
            return false;
        }

        private ModelResource GetModelResource(ModelRoleResource resource)
        {
            return ResourceHelper.FindResourceInAncestors<ModelResource>(resource, _insecureResourceService).Or(() => throw new ModelResourceNotFoundException());
        }
    }
}
