using Pelvazo.Text;

namespace Pelvazo.Web.Core.Api;

/// <summary>
/// Specifies that the controller will be used to create and edit <see cref="ViewState">view states</see>.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class ViewStateControllerAttribute: InvariantDataTypeAttribute
{
    /// <summary>
    /// Only this specifier string distinguishes the view-state marker from the resource marker
    /// built on the same base.
    /// </summary>
    public ViewStateControllerAttribute(): base("Pelvazo.ViewStateSpecifier")
    {
    }
}
