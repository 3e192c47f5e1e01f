/*
 * Declares checks of whether a user, given by principal or email, would exceed the licensed user
 * count.
 */
using Pelvazo.Security;

// ReSharper disable once CheckNamespace
namespace GarmeFen.Core.Security
{
    public interface IUserCountSecurityProvider
    {
        bool WillExceedRestriction(SecurityPrincipal securityPrincipal);

        bool WillExceedRestriction(string emailAddress);
    }
}
