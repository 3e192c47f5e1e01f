using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Localization.ResourceLocalization;

/// <summary>
/// The resource with the row's id when it is one of the top-level resources or below one; else the resource at the
/// row's path relative to the root (a file exported from another copy of the resources); null when neither is found.
/// </summary>
[InstancePerDependency(As = new[] { typeof(ITranslationResourceFinder) })]
public class TranslationResourceFinder : ITranslationResourceFinder
{
    private readonly IResourceProvider resources;
    private readonly IResourcePathFactory pathFactory;
    private readonly IResourcePathEncoder pathEncoder;

    public TranslationResourceFinder(IResourceProvider resources, IResourcePathFactory pathFactory, IResourcePathEncoder pathEncoder)
    {
        this.resources = resources;
        this.pathFactory = pathFactory;
        this.pathEncoder = pathEncoder;
    }

    public Resource MatchingResource(IResourcePath rootPath, IReadOnlyCollection<Guid> topLevelResourceIds, Guid resourceId, string resourceRelativePath)
    {
        var properties = resources.GetResourceProperties(resourceId);
        if (properties != null && IsUnder(properties, topLevelResourceIds)) return resources.GetResource(resourceId);
        if (string.IsNullOrEmpty(resourceRelativePath)) return null;

        var path = pathFactory.ResolveRelativePath(rootPath, pathEncoder.ParseRelativePath(resourceRelativePath));
        var byPath = topLevelResourceIds.SelectMany(id => resources.SearchDescendantResourceProperties(id).Prepend(resources.GetResourceProperties(id)))
            .FirstOrDefault(p => p != null && pathFactory.Create(p).Path.SequenceEqual(path.Path, StringComparer.OrdinalIgnoreCase));
        return byPath == null ? null : resources.GetResource(byPath.Id);
    }

    private bool IsUnder(ResourceProperties properties, IReadOnlyCollection<Guid> topLevelResourceIds) =>
        topLevelResourceIds.Contains(properties.Id) || properties.Parent.Id != Guid.Empty && resources.GetResourceProperties(properties.Parent.Id) is { } parent && IsUnder(parent, topLevelResourceIds);
}
