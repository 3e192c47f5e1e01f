/*
 * Exposes one IAuthenticationMechanism through a single property.
 */
namespace GarmeFen.Portal.Helpers.Authentication;

public interface IAuthenticationMechanismProvider
{
    IAuthenticationMechanism AuthenticationMechanism { get; }
}
