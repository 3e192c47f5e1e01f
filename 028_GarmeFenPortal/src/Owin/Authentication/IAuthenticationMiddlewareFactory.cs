/*
 * Extends the dynamic middleware factory with the authentication protocol it serves; it carries
 * RegisterAllImplementations.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Owin.Authentication
{
    [RegisterAllImplementations]
    public interface IAuthenticationMiddlewareFactory : IDynamicMiddlewareFactory
    {
        AuthenticationProtocol Protocol { get; }
    }
}
