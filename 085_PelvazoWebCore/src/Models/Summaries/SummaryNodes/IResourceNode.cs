/*
 * Summary node for a resource, marked as used in TypeScript; only the icon URL is settable.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    [UsedInTypeScript]
    public interface IResourceNode : ISummaryNode
    {
        string Name { get; }
        string Type { get; }
        string IconUrl { get; set; }
    }
}
