using System.Security.Claims;

namespace GarmeFen.Core.Security;

/// <summary>
/// This interface was added to support unit tests.
/// </summary>
public interface IActiveDirectoryAuthenticationService
{
	/// <summary>
	/// Returns the identity on success, or a string on failure.
	/// </summary>
	OneOf.OneOf<ClaimsIdentity, string> Authenticate(
		string authenticationType,
		string username,
		string password);
}
