using Pelvazo.Text;

namespace Pelvazo.Web.Core.Api;

/// <summary>
/// Specifies that the controller will be used to create and edit individual resources.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class ResourceControllerAttribute: InvariantDataTypeAttribute
{
    /// <summary>
    /// The specifier string passed to the base is the only thing that distinguishes this marker
    /// from the view-state marker.
    /// </summary>
    public ResourceControllerAttribute(): base("Pelvazo.ResourceSpecifier")
    {
    }
}
