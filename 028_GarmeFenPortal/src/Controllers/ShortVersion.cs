/*
 * Immutable two-part version value, major then minor, compared by value.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
    [UsedInTypeScript]
    public record ShortVersion(int Major, int Minor);
}
