/*
 * Summary node for a link to another resource, carrying its id, display name, both paths,
 * localized type name and icon URL for the TypeScript side. It is a leaf: Children is always empty
 * and WithChildren returns this same instance, so any children passed in are discarded.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Summaries;

[UsedInTypeScript]
public class ResourceReferenceNode : IInlineChildrenNode
{
    public ResourceReferenceNode(
        Guid resourceId,
        string? name,
        string? absolutePath,
        string? collapsedRelativePath,
        string? typeName,
        string? iconUrl
    )
    {
        ResourceId = resourceId;
        Name = name;
        AbsolutePath = absolutePath;
        CollapsedRelativePath = collapsedRelativePath;
        TypeName = typeName;
        IconUrl = iconUrl;
    }

    public bool AreChildrenInline => false;

    public Guid ResourceId { get; }

    public string? Name { get; }

    public string? AbsolutePath { get; }

    public string? CollapsedRelativePath { get; }

    public string? TypeName { get; }

    public string? IconUrl { get; }

    /// <summary>
    /// The constant identifies this node kind, and the attribute types it in TypeScript as the
    /// literal 'resourceReferenceNode'.
    /// </summary>
    [CustomTypeScriptType(
        "'resourceReferenceNode'"
    )]
    public string TemplateName => "resourceReferenceNode";

    public IEnumerable<ISummaryNode> Children
    {
        get
        {
            yield break;
        }
    }

    public ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) => this;

    public override string ToString()
    {
        return "ResourceReferenceNode: " + Name;
    }
}
