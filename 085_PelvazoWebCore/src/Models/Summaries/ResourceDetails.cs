/*
 * Holds a resource's name, description, type and icon URL for display; the private setters leave
 * every value as set by the constructor.
 */
namespace Pelvazo.Web.Core.Models.Summaries;

public class ResourceDetails : IResourceDetails
{
    public ResourceDetails(string name, string description, string type, string iconUrl)
    {
        Name = name;
        Description = description;
        Type = type;
        IconUrl = iconUrl;
    }

    public string Name { get; private set; }

    public string Description { get; private set; }

    public string Type { get; private set; }

    public string IconUrl { get; private set; }
}
