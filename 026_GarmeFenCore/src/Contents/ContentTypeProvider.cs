/*
 * Finds, among the resource types the manager knows, the first whose ContentTypeAttribute name
 * equals the given name, and throws NotSupportedException when none matches.
 */
using System;
using System.Linq;
using System.Reflection;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Contents.XmlSerialization;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Contents;

/// <summary>
/// The resource type whose [ContentType] attribute carries the content type name (e.g. "SolutionResource").
/// </summary>
[SingleInstance(As = new[] { typeof(IContentTypeProvider) })]
public class ContentTypeProvider : IContentTypeProvider
{
    private readonly IResourceTypeInfoManager _resourceTypeInfoManager;

    public ContentTypeProvider(IResourceTypeInfoManager resourceTypeInfoManager)
    {
        _resourceTypeInfoManager = resourceTypeInfoManager;
    }

    public Type GetContentType(string typeName)
    {
        // String == is ordinal and case-sensitive. Types without the attribute give null and never
        // match a non-null name. When two types share a name, the first in the manager's order
        // wins.
        return _resourceTypeInfoManager.ResourceTypes.FirstOrDefault(t => t.GetCustomAttribute<ContentTypeAttribute>()?.Name == typeName)
               ?? throw new NotSupportedException($"No resource type is stored as content type '{typeName}'.");
    }
}
