/*
 * Looks each id up through the resource provider and skips the ones that come back null. Each
 * remaining resource is paired with its path made relative to the root folder and with the
 * localizable strings from the single-resource provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Localization.ResourceLocalization;

/// <summary>
/// One set per resource: its properties, its path relative to the root folder and its localizable strings.
/// </summary>
[InstancePerDependency(As = new[] { typeof(IResourceSetLocalizationProvider) })]
public class ResourceSetLocalizationProvider : IResourceSetLocalizationProvider
{
    private readonly IResourceProvider resources;
    private readonly IResourcePathFactory pathFactory;
    private readonly ISingleResourceLocalizationProvider localizationProvider;

    public ResourceSetLocalizationProvider(IResourceProvider resources, IResourcePathFactory pathFactory, ISingleResourceLocalizationProvider localizationProvider)
    {
        this.resources = resources;
        this.pathFactory = pathFactory;
        this.localizationProvider = localizationProvider;
    }

    public IEnumerable<ResourceLocalizationSet> LocalizableItems(IEnumerable<Guid> resourceIds, IResourcePath rootFolder)
    {
        // This is a lazy iterator: nothing is loaded until the result is enumerated, and each new
        // enumeration loads the resources again.
        foreach (var resource in resourceIds.Select(resources.GetResource).Where(r => r != null))
        {
            yield return new ResourceLocalizationSet
            {
                Resource = resource.Properties,
                ResourceRelativePath = pathFactory.CreateRelativePath(rootFolder, pathFactory.Create(resource.Properties)),
                LocalizableItems = localizationProvider.LocalizableStrings(resource).ToList(),
            };
        }
    }
}
