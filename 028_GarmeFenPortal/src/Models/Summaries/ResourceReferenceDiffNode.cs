using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;

namespace GarmeFen.Portal.Models.Summaries;

/// <summary>
/// A changed resource reference: the reference before and after, each shown with its name, path,
/// type and icon.
/// </summary>
[UsedInTypeScript]
public class ResourceReferenceDiffNode : DiffNode
{
    public ResourceReferenceDiffNode(ResourceReferenceNode from, ResourceReferenceNode to)
    {
        From = from;
        To = to;
    }

    public ResourceReferenceNode From { get; }
    public ResourceReferenceNode To { get; }

    [CustomTypeScriptType("'resourceReferenceNode-diff'")]
    public override string TemplateName => "resourceReferenceNode-diff";
}
