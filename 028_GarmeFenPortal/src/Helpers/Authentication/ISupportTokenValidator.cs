/*
 * Maps a token to a support ClaimsPrincipal; the result may be null.
 */
using System.Security.Claims;

namespace GarmeFen.Portal.Helpers.Authentication;

public interface ISupportTokenValidator
{
    ClaimsPrincipal? ValidSupportPrincipal(string token);
}
