using System;
using System.Collections.Generic;
using System.Security.Principal;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// The security service decides upon if a User has access to a given resource or,
	/// or a specific action for the given Resource.  Whether a user has access
	/// is determined by evaluating a combinations of policies against users and groups
	/// of which they are a member.
	/// </summary>
	/// <seealso cref="ProfileService"/>
	public interface ISecurityService
	{
		/// <summary>
		/// Overloads without a principal or user check whoever the implementation takes as current.
		/// </summary>
		bool CanOpen(ResourceProperties resourceProperties);
		bool CanOpen(ResourceProperties resourceProperties, SecurityPrincipal principal);
		bool CanManageSecurity(Resource resource);
		bool CanManageSecurity(ResourceProperties resourceProperties);
		bool CanManageSecurity(ResourceProperties resourceProperties, User user);
		bool CanManageResources(Resource resource);
		bool CanManageResources(ResourceProperties resourceProperties);
		bool CanManageResources(ResourceProperties resourceProperties, User currentUser);
		bool CanDistribute(ResourceProperties resourceProperties, User currentUser);
		bool CanExplore(ResourceProperties resourceProperties, User user);
		bool CanDesignType(IOrganization organization, Type resourceType);

		bool CanDesignType(Resource resource, SecurityPrincipal securityPrincipal);
		bool CanDesignType(IOrganization organization, Type resourceType, SecurityPrincipal securityPrincipal);
		bool CanOpenType(IOrganization organization, Type resourceType, SecurityPrincipal securityPrincipal);

		/// <summary>
		/// Checks one action, described by the constraint, on a resource.
		/// </summary>
		bool CanPerform(ResourceProperties resourceProperties, IPermissionActionConstraint actionConstraint, User currentUser);

		bool CanPerform(GlobalPermissionAction globalPermissionAction);
		bool CanPerform(GlobalPermissionAction globalPermissionAction, SecurityPrincipal principal);
		bool CanPerform(TenantPermissionAction tenantPermissionAction);
		bool CanPerform(TenantPermissionAction tenantPermissionAction, SecurityPrincipal principal);
		/// <summary>
		/// Action is an untyped Enum, so any permission action enum is accepted here.
		/// </summary>
		bool CanPerform(IOrganization organization, Enum action, SecurityPrincipal principal);
		bool CanPerform(IOrganization organization, IPermissionActionConstraint actionConstraint, SecurityPrincipal principal);
		bool CanUse(ResourceProperties properties, SecurityPrincipal principal);

		/// <summary>
		/// The Ensure… methods enforce the matching Can… check instead of returning a bool.
		/// </summary>
		void EnsureCanPerform(TenantPermissionAction tenantPermissionAction, SecurityPrincipal principal);
		void EnsureCanPerform(GlobalPermissionAction action, SecurityPrincipal securityPrincipal);

		/// <summary>
		/// True iff the principal can import a resource into this organization. The import permission has been collapsed into
		/// external data permission, and they are both the same for every role, except there is no such thing
		/// as import at the global level, so this will always return false for the global org.
		/// In addition, the logic for importing a resource is the same no matter what resource-specific permission
		/// we are talking about.
		/// For now, we will interpret import simply as being true if the principal can import at least one type
		/// into the current organization, otherwise all imports will be denied.
		/// Note that external data permission is primed for resource level overrides, and that capability will
		/// need to be added and factored into this method.
		/// </summary>
		bool CanImport(Resource resource, SecurityPrincipal securityPrincipal);
		/// <summary>
		/// Enforcing form of CanUse.
		/// </summary>
		void EnsureCanUse(Resource resource, SecurityPrincipal principal);
		void EnsureCanUse(ResourceProperties resourceProperties, SecurityPrincipal principal);
		void EnsureCanPerform(IOrganization organization, OrganizationPermissionAction action, SecurityPrincipal securityPrincipal);

		void EnsureCanOpen(ResourceProperties resourceProperties, SecurityPrincipal principal);
		void EnsureCanDesign(IOrganization organization, Type resourceType, SecurityPrincipal securityPrincipal);
		void EnsureCanDistribute(ResourceProperties resourceProperties, SecurityPrincipal principal);
		void EnsureCanExplore(ResourceProperties resourceProperties, SecurityPrincipal principal);

		void EnsureCanManageResource(Resource resource, SecurityPrincipal principal);
		void EnsureCanManageResource(ResourceProperties resourceProperties, SecurityPrincipal principal);
		void EnsureCanManageSecurity(ResourceProperties resourceProperties, SecurityPrincipal principal);
		void EnsureCanManageSecurity(Resource resource, SecurityPrincipal principal);

		/// <summary>
		/// Returns true if the roles can perform any one of the following actions.
		/// This will check all roles given for these permissions.
		/// Managed Folders, Auto Folders, Distribution Channels, Data Sources, and Reconcilers
		///
		/// Managed Folders - allows a user with no security mapping to a managed folder root to have automatic visibility to all resources in the managed folder
		/// Auto Folders - allow a user with no security mappping in a folder to have automatic visilbily to all objects in that folder
		/// Distribution Channels - allow users no direct mappings to a distribution channel to have automatic visibility to a packaged solution export
		/// Data Sources - allows a user to gain read only maintenance type privileges for a specific data source
		/// Reconcilers - allows a user to gain read only maintenance type privileges for a specific reconciler
		/// </summary>
		bool CanManageSecurityOrDesignAnyResource(IEnumerable<Role> roles);
	}
}
