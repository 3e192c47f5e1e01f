using System.Collections.Generic;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Interface for user directory access.
	/// </summary>
	public interface IUserDirectory
	{
		/// <summary>
		/// Gets a user by username.
		/// </summary>
		/// <param name="userName">The username to search for.</param>
		/// <returns>The user with the specified username.</returns>
		User GetUser(string userName);

		/// <summary>
		/// Gets all users for a security principal from the security principal's issuer.
		/// </summary>
		/// <param name="securityPrincipal">The security principal associated with the issuer.</param>
		/// <returns>A list of users.</returns>
		IEnumerable<User> GetAllUsers(SecurityPrincipal securityPrincipal);

		/// <summary>
		/// Gets all unique users from a collection of security principal's issuers.
		/// </summary>
		/// <param name="securityPrincipals">The collection of security principals associated with the issuers.</param>
		/// <returns>A list of users.</returns>
		IReadOnlyList<User> GetAllUsers(IEnumerable<SecurityPrincipal> securityPrincipals);

		/// <summary>
		/// Finds users by name using the local users
		/// </summary>
		IEnumerable<User> FindUsers(string nameFilter);

		/// <summary>
		/// Gets all users.
		/// </summary>
		/// <returns>A list of all users.</returns>
		IEnumerable<User> GetAllUsers();
	}
}
