/*
 * Pairs the client culture info with a redirect URL for the client.
 */
using Pelvazo.Web.Core.Api;
using Pelvazo.Attributes;
namespace GarmeFen.Portal.Controllers
{
    [UsedInTypeScript]
    public record UpdateUserSettingsResponse(
           ClientCultureInfo CultureInfo,
           string RedirectUrl
    );
}
