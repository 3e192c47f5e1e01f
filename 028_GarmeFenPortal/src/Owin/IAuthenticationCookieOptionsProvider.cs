/*
 * Exposes the cookie authentication options through one property.
 */
using Microsoft.Owin.Security.Cookies;

namespace GarmeFen.Portal.Owin
{
    public interface IAuthenticationCookieOptionsProvider
    {
        CookieAuthenticationOptions CookieOptions { get; }
    }
}
