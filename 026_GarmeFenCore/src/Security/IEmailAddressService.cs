namespace GarmeFen.Core.Security;

/// <summary>
/// Determines the email address to use with native templates.
/// </summary>
public interface IEmailAddressService
{
	/// <summary>
	/// Resolves the address in the organization's context; the other overload takes no
	/// organization.
	/// </summary>
	string UserEmailAddress(Organization organization, SecurityPrincipal user);
	string UserEmailAddress(SecurityPrincipal user);
}
