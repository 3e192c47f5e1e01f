/*
 * Name, description, type and icon URL of a resource, marked as used in TypeScript.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models.Summaries 
{
    [UsedInTypeScript]
    public interface IResourceDetails {
        string Name { get; }
        string Description { get; }
        string Type { get; }
        string IconUrl { get; }
    }
}
