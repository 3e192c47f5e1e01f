/*
 * Removes the given cultures' localizations from a batch of resources. Each id is loaded through
 * the resource provider, cleaned by the single-resource updater and written back through the
 * repository, one resource at a time.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Localization.ResourceLocalization;

[InstancePerDependency(As = new[] { typeof(IResourceSetLocalizationCleaner) })]
public class ResourceSetLocalizationCleaner : IResourceSetLocalizationCleaner
{
    private readonly IResourceProvider resources;
    private readonly ISingleResourceLocalizationUpdater updater;
    private readonly IResourceRepository resourceRepository;

    public ResourceSetLocalizationCleaner(IResourceProvider resources, ISingleResourceLocalizationUpdater updater, IResourceRepository resourceRepository)
    {
        this.resources = resources;
        this.updater = updater;
        this.resourceRepository = resourceRepository;
    }

    public void Clean(IEnumerable<Guid> resourceIds, IEnumerable<string> culturesToRemove)
    {
        // The cultures are copied once, so they are not enumerated again for every resource. A
        // null argument counts as empty, and with no cultures nothing is loaded or saved.
        var cultures = new List<string>(culturesToRemove ?? new string[0]);
        if (cultures.Count == 0) return;
        foreach (var resourceId in resourceIds)
        {
            var resource = resources.GetResource(resourceId);
            // Ids that find no resource are skipped and never saved.
            if (resource == null) continue;
            updater.CleanLocalizations(resource, cultures);
            resourceRepository.SaveOrCreate(resource);
        }
    }
}
