using System.Collections.Generic;

namespace GarmeFen.Core.Security;

/// <summary>
/// Provides the means to create or retrieve B2B invited guest users.
/// This system user will not be returned from <see cref="IDirectoryAccess.GetPelvazoUser(string,System.Threading.CancellationToken)"/>.
/// </summary>
public interface IInvitedUserManager
{
	/// <summary>
	/// If there is a B2B guest user that is linked to the provided B2B project, and has permissions, then return it; else, create and return a new one.
	/// </summary>
	/// <param name="emailAddress">The email address.</param>
	/// <param name="policy"> The global policy in which this user will be in scope of.</param>
	/// <param name="roleIds">The role ids for the user.</param>
	/// <returns>A linked User.</returns>
	User GetOrCreateInvitedUserForGlobalPolicy(string emailAddress, Policy policy,
		IEnumerable<System.Guid> roleIds);

	/// <summary>
	/// If there is a B2B guest user that is linked to the provided B2B project, and has permissions, then return it; else, create and return a new one.
	/// The invited user will have a user policy defined with the given roleIds for the specific org
	/// </summary>
	/// <param name="emailAddress">The email address.</param>
	/// <param name="userDefaultOrganization">The default organization for the user or <c>null</c> to have the user be global.</param>
	/// <param name="roleIds">The role ids for the default organization</param>
	/// <returns>A linked User.</returns>
	User GetOrCreateInvitedUser(string emailAddress,
		IOrganization userDefaultOrganization, IEnumerable<System.Guid> roleIds);

	/// <summary>
	/// If there is a B2B guest user that is linked to the provided B2B project, and has permissions, then return it; else, create and return a new one.
	/// The were created as an admin and any existing permissions in the org will be removed.
	/// </summary>
	/// <param name="emailAddress">The email address.</param>
	/// <param name="organization">The default organization for the user.</param>
	/// <returns>A linked User.</returns>
	User GetOrCreateInvitedUserAsAdmin(string emailAddress, IOrganization organization);

	/// <summary>
	/// If there is a B2B guest user that is linked to the provided B2B project, and has permissions, then return it; else, create and return a new one.
	/// The were created as an admin and any existing permissions in the org will be removed.
	/// </summary>
	/// <param name="emailAddress">The email address.</param>
	/// <param name="organization">The default organization for the user.</param>
	/// <returns>A linked User.</returns>
	User GetOrCreateInvitedUserAsPartner(string emailAddress, IOrganization organization);

	/// <summary>
	/// Marks the invitation with the specified <paramref name="invitationId"/> as used.
	/// </summary>
	/// <param name="newUser">The newly created user.</param>
	/// <param name="invitationId">The unique id of the invitation.</param>
	void AcceptInvitation(User newUser, System.Guid invitationId);
}
