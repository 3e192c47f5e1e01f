using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Security;

/// <summary>
/// Invited users are portal users with an <see cref="InvitedUserId"/> (a new id and the address invited), each with a
/// profile, mapped with their roles in the policy they are invited into (an organization's root policy, or the global
/// policy). An address invited before gets the same invited user again, its roles added. Accepting an invitation hands
/// the invited user's roles in every policy to the user who signed up and removes the invited user and its profile, so
/// the invitation can't be used again.
/// </summary>
[SingleInstance(As = new[] { typeof(IInvitedUserManager) })]
public class InvitedUserManager : IInvitedUserManager
{
	private readonly IProfileService _profileService;
	private readonly IPolicyAccess _policies;
	private readonly IPolicyHelper _policyHelper;
	private readonly IPersistenceManager _persistence;

	public InvitedUserManager(IProfileService profileService, IPolicyAccess policies, IPolicyHelper policyHelper, IPersistenceManager persistence)
	{
		_profileService = profileService;
		_policies = policies;
		_policyHelper = policyHelper;
		_persistence = persistence;
	}

	public User GetOrCreateInvitedUserForGlobalPolicy(string emailAddress, Policy policy, IEnumerable<Guid> roleIds)
	{
		var user = GetOrCreate(emailAddress, OrganizationId.Empty);
		MapRoles(policy.Id, user, Roles(roleIds), replace: false);
		return user;
	}

	public User GetOrCreateInvitedUser(string emailAddress, IOrganization userDefaultOrganization, IEnumerable<Guid> roleIds)
	{
		if (userDefaultOrganization == null)
		{
			return GetOrCreateInvitedUserForGlobalPolicy(emailAddress, _policyHelper.GlobalPolicy, roleIds);
		}

		var user = GetOrCreate(emailAddress, userDefaultOrganization.Id);
		MapRoles(userDefaultOrganization.RootPolicyId.Value, user, Roles(roleIds), replace: false);
		return user;
	}

	public User GetOrCreateInvitedUserAsAdmin(string emailAddress, IOrganization organization) =>
		GetOrCreateWithBuiltInRole(emailAddress, organization, role => role.IsBuiltInAdminRole);

	public User GetOrCreateInvitedUserAsPartner(string emailAddress, IOrganization organization) =>
		GetOrCreateWithBuiltInRole(emailAddress, organization, role => role.IsBuiltInPartnerRole);

	public void AcceptInvitation(User newUser, Guid invitationId)
	{
		var invitedProfile = _profileService.AllUserProfiles()
			.FirstOrDefault(p => p.User?.Id is InvitedUserId id && id.Id == invitationId);
		if (invitedProfile == null)
		{
			throw new InvalidOperationException("The invitation " + invitationId + " doesn't exist or has been used.");
		}

		var invitedUser = invitedProfile.User;
		foreach (var storedPolicy in _persistence.AllPolicies.Where(p => p.UserRoleMapping.Users.Contains(invitedUser)).ToList())
		{
			var policy = _policies.GetPolicyForWrite(storedPolicy.Id);
			foreach (var role in policy.UserRoleMapping[invitedUser].ToList())
			{
				policy.UserRoleMapping.AddRole(newUser, role);
			}
			policy.UserRoleMapping.RemoveUser(invitedUser);
			_policies.Save(policy);
		}

		_profileService.Delete(_profileService.Get(invitedProfile.Id));
	}

	private User GetOrCreateWithBuiltInRole(string emailAddress, IOrganization organization, Func<Role, bool> isRole)
	{
		var role = _persistence.GetRoles(organization.Id.Value).FirstOrDefault(isRole)
		           ?? throw new InvalidOperationException("The organization " + organization.Id.Value + " has no such built-in role.");
		var user = GetOrCreate(emailAddress, organization.Id);
		MapRoles(organization.RootPolicyId.Value, user, new[] { role }, replace: true);
		return user;
	}

	private User GetOrCreate(string emailAddress, OrganizationId organizationId)
	{
		var existing = _profileService.AllUserProfiles()
			.Select(p => p.User)
			.FirstOrDefault(u => u?.Id is InvitedUserId id && string.Equals(id.EmailAddress, emailAddress, StringComparison.OrdinalIgnoreCase));
		if (existing != null)
		{
			return existing;
		}

		var user = new User(emailAddress, emailAddress, emailAddress, new InvitedUserId(Guid.NewGuid(), emailAddress), emailAddress);
		_profileService.CreateProfile(user, organizationId);
		return user;
	}

	private IReadOnlyList<Role> Roles(IEnumerable<Guid> roleIds) =>
		roleIds.Select(id => _persistence.GetRole(id)).Where(role => role != null).ToList();

	private void MapRoles(Guid policyId, User user, IReadOnlyList<Role> roles, bool replace)
	{
		var policy = _policies.GetPolicyForWrite(policyId);
		if (replace)
		{
			policy.UserRoleMapping.InitRoles(user, roles);
		}
		else
		{
			policy.UserRoleMapping.AddRoles(user, roles);
		}
		_policies.Save(policy);
	}
}
