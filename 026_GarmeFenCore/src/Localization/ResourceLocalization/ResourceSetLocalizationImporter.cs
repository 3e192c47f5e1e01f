using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Localization.ResourceLocalization;

/// <summary>
/// Applies a table's rows to the resources they name (found by id or by path below the resources' shared root) and
/// saves each changed resource; rows of resources outside the given ones are left out.
/// </summary>
[InstancePerDependency(As = new[] { typeof(IResourceSetLocalizationImporter) })]
public class ResourceSetLocalizationImporter : IResourceSetLocalizationImporter
{
    private readonly ISharedRootPathProvider sharedRootPathProvider;
    private readonly ITranslationResourceFinder resourceFinder;
    private readonly ISingleResourceLocalizationUpdater updater;
    private readonly IResourceRepository resourceRepository;

    public ResourceSetLocalizationImporter(ISharedRootPathProvider sharedRootPathProvider, ITranslationResourceFinder resourceFinder, ISingleResourceLocalizationUpdater updater, IResourceRepository resourceRepository)
    {
        this.sharedRootPathProvider = sharedRootPathProvider;
        this.resourceFinder = resourceFinder;
        this.updater = updater;
        this.resourceRepository = resourceRepository;
    }

    public void Import(ResourceLocalizationTable resourceLocalizationTable, IReadOnlyCollection<Guid> resourceIds)
    {
        var rootPath = sharedRootPathProvider.GetRootPath(resourceIds);
        foreach (var rows in (resourceLocalizationTable.Rows ?? new List<ResourceLocalizationRow>()).GroupBy(r => (r.ResourceId, r.RelativePath)))
        {
            var resource = resourceFinder.MatchingResource(rootPath, resourceIds, rows.Key.ResourceId, rows.Key.RelativePath);
            if (resource == null) continue;
            updater.UpdateLocalizations(resource, rows);
            resourceRepository.SaveOrCreate(resource);
        }
    }
}
