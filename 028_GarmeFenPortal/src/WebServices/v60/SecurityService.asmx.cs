#nullable enable

using System;
using System.Collections.Generic;
#if NET8_0_OR_GREATER
using System.Collections.Frozen;
#endif
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.Web.Script.Services;
using System.Web.Services;
using System.Web.Services.Protocols;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.Settings;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using Pelvazo.Collections;
using Pelvazo.Serialization;
using Pelvazo.Text;
using CoreSecurityService = GarmeFen.Core.Security.SecurityService;
using SecurityUser = GarmeFen.Core.Security.User;

namespace GarmeFen.Portal.WebServices.v60
{
	/// <summary>
	/// Security Web Service
	/// </summary>
	[WebService(Namespace = "http://com.alvazo/bi/webservices/security/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
#if !NET8_0_OR_GREATER
	[ToolboxItem(false)]
#endif
	[ScriptService]
	[ExcludeInCloud]
	public class SecurityService : WebService
	{
		#region Fields

		public WebServiceSecurityHeader SoapHeader;

		private IRoles _roles;
		private IMembershipCache _membershipCache;
		private IOrganizationFactory _organizationFactory;
		private IResourceRepository _resourceRepository;
		private WebServiceSecurityContextHelper _webServiceSecurityContextHelper;
		private ISecurityPrincipalProfileCache _securityPrincipalProfileCache;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SecurityService"/> class.
		/// </summary>
		public SecurityService()
		{
			FakeInjection.Construct.With<IRoles, IOrganizationFactory, IMembershipCache, IResourceRepository, WebServiceSecurityContextHelper, ISecurityPrincipalProfileCache>(
				(roles, organizationFactory, membershipCache, resourceRepository, webServiceSecurityContextHelper, securityPrincipalProfileCache) =>
				{
					_roles = roles;
					_organizationFactory = organizationFactory;
					_membershipCache = membershipCache;
					_resourceRepository = resourceRepository;
					_webServiceSecurityContextHelper = webServiceSecurityContextHelper;
					_securityPrincipalProfileCache = securityPrincipalProfileCache;
				});
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Creates the organization.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public WebServiceResult CreateOrganization(string name)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				CoreSecurityService.EnsureCanPerform(GlobalPermissionAction.ManageOrganizations, SecurityUser.CurrentUser);

				// check input
				if (!name.IsNotEmptyOrWhiteSpace())
				{
					return new WebServiceResult(false, WebServiceText.AnOrganizationNameMustBeProvided);
				}

				// check existing organization
				if (Organization.GetOrganization(name) != null)
				{
					return new WebServiceResult(false, SettingsText.Message_TenantExists);
				}

				// create and save
				_organizationFactory.Create(name)
					.Save();

				return new WebServiceResult(true, SettingsText.Message_OrganizationAdded);
			});
		}

		/// <summary>
		/// Deletes the organization.
		/// </summary>
		/// <param name="organizationName">Name of the organization.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public WebServiceResult DeleteOrganization(string organizationName)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				CoreSecurityService.EnsureCanPerform(GlobalPermissionAction.ManageOrganizations, SecurityUser.CurrentUser);

				// find organization
				var organization = Organization.GetOrganization(organizationName);
				if (organization == null)
				{
					return new WebServiceResult(false, WebServiceText.CouldNotFindOrganization.FormatWith(organizationName));
				}

				// delete organization
				organization.Delete();

				return new WebServiceResult(true, SettingsText.Message_OrganizationDeleted);
			});
		}

		/// <summary>
		/// Adds the user group to organization.
		/// </summary>
		/// <param name="organizationName">Name of the organization.</param>
		/// <param name="userGroupName">Name of the user group.</param>
		/// <param name="removeExistingRoles">if set to <c>true</c> role names are added to organization for the user group.</param>
		/// <param name="roleNames">The role names.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public WebServiceResult AddUserGroupToOrganization(string organizationName, string userGroupName,
			bool removeExistingRoles, string[] roleNames)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				// find organization
				var organization = Organization.GetOrganization(organizationName);
				if (organization == null)
				{
					return new WebServiceResult(false, WebServiceText.CouldNotFindOrganization.FormatWith(organizationName));
				}

				// check permissions
				CoreSecurityService.EnsureCanPerform(organization, OrganizationPermissionAction.Manage, SecurityUser.CurrentUser);

				// find user group
				var principal = SecurityPrincipal.FromProvider(userGroupName);
				if (principal == null)
				{
					return new WebServiceResult(false, WebServiceText.CouldNotFindUserGroup.FormatWith(userGroupName));
				}

				// add to organization
				var result = AddRoleNamesToPolicy(organization.RootPolicy, principal, roleNames,
					removeExistingRoles);

				if (!result.Success)
				{
					return result;
				}

				return new WebServiceResult(true,
					WebServiceText.UserGroupAddedToOrganizationWithTheRoles.FormatWith(userGroupName, organizationName,
						roleNames.Join(", ")));
			});
		}

		/// <summary>
		/// Adds the explicit group to organization.
		/// </summary>
		/// <param name="organizationName">Name of the organization.</param>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="removeExistingRoles">if set to <c>true</c> role names are added to organization for the user group.</param>
		/// <param name="roleNames">The role names.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public WebServiceResult AddExplicitGroupToOrganization(string organizationName, string groupName,
			bool removeExistingRoles, string[] roleNames)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				// find organization
				var organization = Organization.GetOrganization(organizationName);
				if (organization == null)
				{
					return new WebServiceResult(false, WebServiceText.CouldNotFindOrganization.FormatWith(organizationName));
				}

				// find user group
				if (groupName.IsNullOrEmpty())
				{
					return new WebServiceResult(false, WebServiceText.AGroupNameMustBeProvided);
				}

				// check permissions
				CoreSecurityService.EnsureCanPerform(organization, OrganizationPermissionAction.Manage, SecurityUser.CurrentUser);

				// add to organization
				var result = AddRoleNamesToPolicy(organization.RootPolicy, new Group(groupName), roleNames,
					removeExistingRoles);

				if (!result.Success)
				{
					return result;
				}

				return new WebServiceResult(true,
					WebServiceText.UserGroupAddedToOrganizationWithTheRoles.FormatWith(groupName, organizationName,
						roleNames.Join(", ")));
			});
		}

		/// <summary>
		/// Removes the user group from organization.
		/// </summary>
		/// <param name="organizationName">Name of the organization.</param>
		/// <param name="userGroupName">Name of the user group.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public WebServiceResult RemoveUserGroupFromOrganization(string organizationName, string userGroupName)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				// find organization
				var organization = Organization.GetOrganization(organizationName);
				if (organization == null)
				{
					return new WebServiceResult(false, WebServiceText.CouldNotFindOrganization.FormatWith(organizationName));
				}

				// check permissions
				CoreSecurityService.EnsureCanPerform(organization, OrganizationPermissionAction.Manage, SecurityUser.CurrentUser);

				// find user group
				var principal = SecurityPrincipal.FromProvider(userGroupName);
				if (principal == null)
				{
					return new WebServiceResult(false, WebServiceText.CouldNotFindUserGroup.FormatWith(userGroupName));
				}

				// check principal is in policy
				if (!PolicyHelper.Static.IsUserMappedInPolicy(principal, organization.RootPolicy.PersistedValue))
				{
					return new WebServiceResult(false,
						WebServiceText.UserGroupIsNotInOrganizationPolicy.FormatWith(userGroupName));
				}

				organization.RootPolicy.Value.UserRoleMapping.RemoveUser(principal);

				organization.Save();

				PolicyAccess.Instance.Save(organization.RootPolicy.Value);

				return new WebServiceResult(true, WebServiceText.UserGroupRemoved.FormatWith(userGroupName));
			});
		}

		/// <summary>
		/// Removes the group from organization.
		/// </summary>
		/// <param name="organizationName">Name of the organization.</param>
		/// <param name="groupName">Name of the group.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public WebServiceResult RemoveExplicitGroupFromOrganization(string organizationName, string groupName)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				// find organization
				var organization = Organization.GetOrganization(organizationName);
				if (organization == null)
				{
					return new WebServiceResult(false, WebServiceText.CouldNotFindOrganization.FormatWith(organizationName));
				}

				// check permissions
				CoreSecurityService.EnsureCanPerform(organization, OrganizationPermissionAction.Manage, SecurityUser.CurrentUser);

				// find group
				var group = new Group(groupName);

				// check group is in policy
				if (!PolicyHelper.Static.IsUserMappedInPolicy(group, organization.RootPolicy.PersistedValue))
				{
					return new WebServiceResult(false,
						WebServiceText.UserGroupIsNotInOrganizationPolicy.FormatWith(groupName));
				}

				organization.RootPolicy.Value.UserRoleMapping.RemoveUser(group);

				organization.Save();

				PolicyAccess.Instance.Save(organization.RootPolicy.Value);

				return new WebServiceResult(true, WebServiceText.UserGroupRemoved.FormatWith(groupName));
			});
		}

		/// <summary>
		/// Adds the user group to resource.
		/// </summary>
		/// <param name="resourcePath">The resource path.</param>
		/// <param name="userGroupName">Name of the user group.</param>
		/// <param name="removeExistingRoles">if set to <c>true</c> [remove existing roles].</param>
		/// <param name="roleNames">The role names.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public WebServiceResult AddUserGroupToResource(
			string resourcePath,
			string userGroupName,
			bool removeExistingRoles,
			string[] roleNames)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				// parse resource path
				var resourceKey = WebServiceResourcePathHelper.ParseResourcePath(resourcePath);
				if (resourceKey == Guid.Empty)
				{
					return new WebServiceResult(false,
						WebServiceText.CannotFindResource.FormatWith(resourcePath));
				}

				// find resource
				var resource = SecureResourceService.Static
					.GetResourceForWrite(resourceKey, SecurityUser.CurrentUser);
				if (resource == null)
				{
					return new WebServiceResult(false,
						WebServiceText.CannotFindResource.FormatWith(resourceKey));
				}

				// check configuration
				if (!resource.IsPolicyRoot)
				{
					return new WebServiceResult(false,
						WebServiceText.TheCurrentResourcePolicyIsInherited);
				}

				// check permissions
				CoreSecurityService.EnsureCanManageSecurity(resource, SecurityUser.CurrentUser);

				// find user group
				var principal = SecurityPrincipal.FromProvider(userGroupName);
				if (principal == null)
				{
					return new WebServiceResult(false,
						WebServiceText.CouldNotFindUserGroup.FormatWith(userGroupName));
				}

				// add to resource
				var result = AddRoleNamesToPolicy(resource.Policy, principal, roleNames,
					removeExistingRoles);

				if (!result.Success)
				{
					return result;
				}

				return new WebServiceResult(true,
					WebServiceText.UserGroupAddedToResourceWithTheRoles.FormatWith(userGroupName, resourcePath, roleNames.Join(", ")));
			});
		}

		/// <summary>
		/// Removes the user group from resource.
		/// </summary>
		/// <param name="resourcePath">The resource path.</param>
		/// <param name="userGroupName">Name of the user group.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public WebServiceResult RemoveUserGroupFromResource(string resourcePath, string userGroupName)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				// parse resource path
				var resourceKey = WebServiceResourcePathHelper.ParseResourcePath(resourcePath);
				if (resourceKey == Guid.Empty)
				{
					return new WebServiceResult(false,
						WebServiceText.CannotFindResource.FormatWith(resourcePath));
				}

				// find resource
				var resource = SecureResourceService.Static
					.GetResourceForWrite(resourceKey, SecurityUser.CurrentUser);
				if (resource == null)
				{
					return new WebServiceResult(false,
						WebServiceText.CannotFindResource.FormatWith(resourceKey));
				}

				// check configuration
				if (!resource.IsPolicyRoot)
				{
					return new WebServiceResult(false,
						WebServiceText.TheCurrentResourcePolicyIsInherited);
				}

				// check permissions
				CoreSecurityService.EnsureCanManageSecurity(resource, SecurityUser.CurrentUser);

				// find user group
				var principal = SecurityPrincipal.FromProvider(userGroupName);
				if (principal == null)
				{
					return new WebServiceResult(false, WebServiceText.CouldNotFindUserGroup.FormatWith(userGroupName));
				}

				// check principal is in policy
				if (!PolicyHelper.Static.IsUserMappedInPolicy(principal, resource.Policy))
				{
					return new WebServiceResult(false,
						WebServiceText.UserGroupIsNotInResourcePolicy.FormatWith(userGroupName));
				}

				resource.Policy.UserRoleMapping.RemoveUser(principal);

				PolicyAccess.Instance.Save(resource.Policy);

				return new WebServiceResult(true, WebServiceText.UserGroupRemoved.FormatWith(userGroupName));
			});
		}

		/// <summary>
		/// Overrides the resource policy.
		/// </summary>
		/// <param name="resourcePath">The resource path.</param>
		/// <param name="copyPolicy">if set to <c>true</c> parent/organization policy is copied.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public WebServiceResult OverrideResourcePolicy(string resourcePath, bool copyPolicy)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				// parse resource path
				var resourceKey = WebServiceResourcePathHelper.ParseResourcePath(resourcePath);
				if (resourceKey == Guid.Empty)
				{
					return new WebServiceResult(false,
						WebServiceText.CannotFindResource.FormatWith(resourcePath));
				}

				// find resource
				var resource = SecureResourceService.Static
					.GetResourceForWrite(resourceKey, SecurityUser.CurrentUser);
				if (resource == null)
				{
					return new WebServiceResult(false,
						WebServiceText.CannotFindResource.FormatWith(resourceKey));
				}

				// status check
				if (resource.IsPolicyRoot)
				{
					return new WebServiceResult(false,
						WebServiceText.TheCurrentResourcePolicyIsOverridden);
				}

				using (Organization.OverrideCurrent(resource.Organization))
				{
					var policy = copyPolicy
						? PolicySerialization.CloneAndReplaceGuid(resource.Policy)
						: PolicyHelper.Static.New(resource.Organization);

					PolicyHelper.Static.OverrideResourcePolicy(resource, policy);

					_resourceRepository.SaveOrCreate(resource);
				}

				return new WebServiceResult(true,
					WebServiceText.ResourcePolicyIsOverridden.FormatWith(resourcePath));
			});
		}

		/// <summary>
		/// Inherits the resource policy.
		/// </summary>
		/// <param name="resourcePath">The resource path.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public WebServiceResult InheritResourcePolicy(string resourcePath)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				// parse resource path
				var resourceKey = WebServiceResourcePathHelper.ParseResourcePath(resourcePath);
				if (resourceKey == Guid.Empty)
				{
					return new WebServiceResult(false,
						WebServiceText.CannotFindResource.FormatWith(resourcePath));
				}

				// find resource
				var resource = SecureResourceService.Static
					.GetResourceForWrite(resourceKey, SecurityUser.CurrentUser);
				if (resource == null)
				{
					return new WebServiceResult(false,
						WebServiceText.CannotFindResource.FormatWith(resourceKey));
				}

				// status check
				if (!resource.IsPolicyRoot)
				{
					return new WebServiceResult(false,
						WebServiceText.TheCurrentResourcePolicyIsInherited);
				}

				using (Organization.OverrideCurrent(resource.Organization))
				{
					resource.InheritPolicy();

					_resourceRepository.SaveOrCreate(resource);
				}

				return new WebServiceResult(true, WebServiceText.ResourcePolicyIsInherited.FormatWith(resourcePath));
			});
		}

		/// <summary>
		/// Creates the profile.
		/// </summary>
		/// <param name="userGroupName">Name of the user group.</param>
		/// <param name="organizationName">Name of the organization.</param>
		/// <param name="options">The options.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public WebServiceResult CreateProfile(string userGroupName, string organizationName, KeyValuePairOfStringString[] options)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				if (SecurityUser.IsSupportOrSystemUser(SecurityUser.CurrentUser))
				{
					return new WebServiceResult(false, WebServiceText.CannotCreateProfileForClaims);
				}

				// check user name

				var securityPrincipal = SecurityPrincipal.FromProvider(userGroupName);
				if (securityPrincipal == null)
				{
					return new WebServiceResult(false, WebServiceText.CouldNotFindUserGroup.FormatWith(userGroupName));
				}

				// check organization

				if (organizationName.IsNullOrEmpty())
				{
					return new WebServiceResult(false, WebServiceText.AnOrganizationNameMustBeProvided);
				}

				var organization = Organization.GetOrganization(organizationName);

				if (organization == null)
				{
					return new WebServiceResult(false,
						WebServiceText.CouldNotFindOrganization.FormatWith(organizationName));
				}

				using (Organization.OverrideCurrent(organization))
				{
					Profile profile;
					if ((securityPrincipal as SecurityUser) != null)
					{
						// check permissions
						CoreSecurityService.EnsureCanPerform(organization, OrganizationPermissionAction.Manage, SecurityUser.CurrentUser);

						// Try to get the existing user profile for this org if it exists
						profile = GetProfile(securityPrincipal, organization);
					}
					else
					{
						// check permissions
						CoreSecurityService.EnsureCanPerform(GlobalPermissionAction.ManageOrganizations, SecurityUser.CurrentUser);

						// Create a group profile
						profile = _securityPrincipalProfileCache.GetOrCreateProfile(securityPrincipal);
					}

					// check profile

					if (profile == null)
					{
						return new WebServiceResult(false,
							WebServiceText.FailedToCreateProfileFor0.FormatWith(userGroupName));
					}

					// if we don't have any additional options, we're done

					if (options == null)
					{
						return new WebServiceResult(true,
							WebServiceText.Profile0SuccessfullyCreated.FormatWith(userGroupName));
					}

					// we have options, save them

#if NET8_0_OR_GREATER
					var dictionary = options.ToFrozenDictionary(kv => kv.Key, kv => kv.Value);
#else
					var dictionary = options.ToDictionary(kv => kv.Key, kv => kv.Value);
#endif

					// set the options

					var currentOptions = profile.GetOptions(organization.TypedId);

					// home page

					if (dictionary.TryGetValue("HomePageKey", out var homePageKeyString))
					{
						// parse resource path
						var homePageKey = WebServiceResourcePathHelper.ParseResourcePath(homePageKeyString);
						if (homePageKey == Guid.Empty)
						{
							return new WebServiceResult(false,
								WebServiceText.CannotFindResource.FormatWith(homePageKeyString));
						}

						// create reference

						var homePageReference = new ResourceReference<Resource>(homePageKey);
						if (!homePageReference.IsUsable)
						{
							return new WebServiceResult(false,
								WebServiceText.CannotFindResource.FormatWith(homePageKey));
						}

						// set and save

						currentOptions.ResourceHomepage = homePageReference;

						profile.Save();
					}

					// culture

					if (dictionary.TryGetValue("ExplicitCultureKey", out var cultureName))
					{
						currentOptions.Culture = CultureInfo.GetCultureInfo(cultureName);
						profile.Save();
					}

					return new WebServiceResult(true,
						WebServiceText.Profile0SuccessfullyCreated.FormatWith(userGroupName));
				}
			});
		}

		/// <summary>
		/// Deletes the profile.
		/// </summary>
		/// <param name="userGroupName">Name of the user group.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public WebServiceResult DeleteProfile(string userGroupName)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				// check permissions
				CoreSecurityService.EnsureCanPerform(GlobalPermissionAction.ManageOrganizations, SecurityUser.CurrentUser);

				// check user name

				var securityPrincipal = SecurityPrincipal.FromProvider(userGroupName);
				if (securityPrincipal == null)
				{
					return new WebServiceResult(false, WebServiceText.CouldNotFindUserGroup.FormatWith(userGroupName));
				}

				if (securityPrincipal.HasProfile == false)
				{
					return new WebServiceResult(true,
						WebServiceText.UserGroup0DidNotHaveAProfile.FormatWith(userGroupName));
				}

				securityPrincipal.Profile.Delete();

				return new WebServiceResult(true, WebServiceText.Profile0SuccessfullyDeleted.FormatWith(userGroupName));
			});
		}

		/// <summary>
		/// Grants the administrators access.
		/// </summary>
		/// <returns></returns>
		[WebMethod]
		public WebServiceResult GrantAdministratorsAccess()
		{
			if (!Context.Request.IsLocal)
			{
				return new WebServiceResult(false, WebServiceText.AdministratorsAccessInaccessible);
			}

			var group = PrincipalHelper.FromBuiltInGroup(WindowsBuiltInRole.Administrator);

			var policy = PolicyAccess.Instance.GetPolicyForWrite(PolicyHelper.GlobalPolicyId);

			policy.UserRoleMapping.AddRole(group, DefaultRoles.SystemAdministrator);

			PolicyAccess.Instance.Save(policy);

			return new WebServiceResult(true, WebServiceText.AdministratorsAccessGranted);
		}

		/// <summary>
		/// Sets the organization group.
		/// </summary>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="organizationName">Name of the organization.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public WebServiceResult SetOrganizationGroup(string groupName, string organizationName)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				// check permissions
				if (CoreSecurityService.CanPerform(GlobalPermissionAction.ManageOrganizations, SecurityUser.CurrentUser) == false)
				{
					return new WebServiceResult(false,
						WebServiceText.TheCurrentUserRequiresTheGlobalManageOrganizationPermission);
				}

				// find organization
				var organization = Organization.GetOrganization(organizationName);
				if (organization == null)
				{
					return new WebServiceResult(false, WebServiceText.CouldNotFindOrganization.FormatWith(organizationName));
				}

				// assign the active directory group back-end to the organization
				if (groupName.IsAllWhiteSpace())
				{
					organization.GroupFilter = null;
					organization.Save();
					return new WebServiceResult(true, WebServiceText.Organization0GroupFilterHasBeenCleared.FormatWith(organization.LocalizedName));
				}

				// find user group

				var group = SecurityPrincipal.FromProvider(groupName) as Group;
				if (group == null)
				{
					return new WebServiceResult(false, WebServiceText.CouldNotFindGroup0.FormatWith(groupName));
				}

				// save organization

				organization.GroupFilter = group;

				organization.Save();

				return new WebServiceResult(true,
					WebServiceText.Organization0UserGroupSearchIsNowRestrictedToMembers.FormatWith(organization.LocalizedName,
						@group.FullName));
			});
		}

		/// <summary>
		/// Lists the organizations.
		/// </summary>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public ListWebServiceResult ListOrganizations()
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () => { return new ListWebServiceResult(true, null, Organization.All.Select(o => o.LocalizedName).ToArray()); },
				message => new ListWebServiceResult(false, message));
		}

		/// <summary>
		/// Clears the membership cache.
		/// </summary>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public ListWebServiceResult ClearMembershipCache()
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader,
				() =>
				{
					_membershipCache.Clear();

					return new ListWebServiceResult(true, WebServiceText.MembershipCacheCleared);
				});
		}

		/// <summary>
		/// Gets the name of the active organization.
		/// </summary>
		/// <param name="userGroupName">Name of the user group.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public WebServiceResult GetActiveOrganizationName(string userGroupName)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				var securityPrincipal = SecurityPrincipal.FromProvider(userGroupName);
				if (securityPrincipal == null)
				{
					return new WebServiceResult(false, WebServiceText.CouldNotFindUserGroup.FormatWith(userGroupName));
				}

				// check profile
				if (securityPrincipal.HasProfile == false)
				{
					return new WebServiceResult(true,
						WebServiceText.UserGroup0DidNotHaveAProfile.FormatWith(userGroupName));
				}

				return
					new WebServiceResult( true,
						PersistenceSettings.Manager
							.GetOrganizationForProfile(securityPrincipal.Profile)
							?.LocalizedName
					);
			});
		}

		/// <summary>
		/// Lists the assigned roles.
		/// </summary>
		/// <param name="organizationName">Name of the organization.</param>
		/// <param name="userGroupName">Name of the user group.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public ListWebServiceResult ListAssignedRoles(string organizationName, string userGroupName)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				// find organization
				var organization = Organization.GetOrganization(organizationName);
				if (organization == null)
				{
					return new ListWebServiceResult(false,
						WebServiceText.CouldNotFindOrganization.FormatWith(organizationName));
				}

				// check permissions
				CoreSecurityService.EnsureCanPerform(organization, OrganizationPermissionAction.Manage, SecurityUser.CurrentUser);

				// find principal
				var securityPrincipal = SecurityPrincipal.FromProvider(userGroupName);
				if (securityPrincipal == null)
				{
					return new ListWebServiceResult(false,
						WebServiceText.CouldNotFindUserGroup.FormatWith(userGroupName));
				}

				// list assigned roles
				var roles = PolicyHelper.Static.GetDirectlyAssignedRoles(securityPrincipal, organization.RootPolicy.Value)
					.Select(r => r.LocalizedName);

				return new
					ListWebServiceResult(true, null, roles.ToArray());
			},
				message => new ListWebServiceResult(false, message));
		}

		/// <summary>
		/// Lists the permissions.
		/// </summary>
		/// <param name="organizationName">Name of the organization.</param>
		/// <returns></returns>
		[WebMethod]
		[SoapHeader("SoapHeader")]
		public PermissionListWebServiceResult ListPermissions(string organizationName)
		{
			return _webServiceSecurityContextHelper.RunAsSoapUser(SoapHeader, () =>
			{
				// find organization
				var organization = Organization.GetOrganization(organizationName);
				if (organization == null)
				{
					return new PermissionListWebServiceResult(false,
						WebServiceText.CouldNotFindOrganization.FormatWith(organizationName));
				}

				// check permissions
				CoreSecurityService.EnsureCanPerform(organization, OrganizationPermissionAction.Manage, SecurityUser.CurrentUser);

				// list organization policy
				var permissionList = organization.RootPolicy
					.PersistedValue
					.UserRoleMapping.SerializableRoleMappings
					.Select(rm => new PermissionList(
						rm.Principal.UserId,
						rm.Roles.Select(r => r.Value.LocalizedName)
					));


				return new PermissionListWebServiceResult(true, null, permissionList);
			},
				message => new PermissionListWebServiceResult(false, message));
		}

		#endregion

		#region Support methods

		/// <summary>
		/// Adds the role names to policy.
		/// </summary>
		/// <param name="policy">The policy.</param>
		/// <param name="userGroup">The user group.</param>
		/// <param name="roleNames">The role names.</param>
		/// <param name="removeExistingRoles">if set to <c>true</c> [remove existing roles].</param>
		/// <returns></returns>
		private WebServiceResult AddRoleNamesToPolicy(Policy policy, SecurityPrincipal userGroup,
			IEnumerable<string> roleNames, bool removeExistingRoles)
		{
			// get available role instances
			var allRoles = _roles.Organization(new OrganizationId(policy.Organization.Id));

			// want role names preserved, so ToDictionary this

#if NET8_0_OR_GREATER
			var roleDictionary = roleNames.ToFrozenDictionary(r => r, r => allRoles.FirstOrDefault(a => a.Name.Value == r));
#else
			IDictionary<string, Role> roleDictionary = roleNames.ToDictionary(r => r, r => allRoles.FirstOrDefault(a => a.Name.Value == r));
#endif

			// test for no roles found

			var notFoundRoles = roleDictionary.Where(r => r.Value  == null)
				.Keys().ToList();

			if (notFoundRoles.Any())
			{
				return new WebServiceResult(false,
					WebServiceText.CouldNotFindRole.FormatWith(notFoundRoles.Join(", ")));
			}

			return AddRolesToPolicy(policy, userGroup, removeExistingRoles, roleDictionary.Values);
		}

		/// <summary>
		/// Adds the roles to policy.
		/// </summary>
		/// <param name="policy">The policy.</param>
		/// <param name="userGroup">The user group.</param>
		/// <param name="removeExistingRoles">if set to <c>true</c> [remove existing roles].</param>
		/// <param name="roles">The roles.</param>
		/// <returns></returns>
		private static WebServiceResult AddRolesToPolicy(Policy policy, SecurityPrincipal userGroup,
			bool removeExistingRoles, IEnumerable<Role> roles)
		{
			if (removeExistingRoles)
			{
				policy.UserRoleMapping.InitRoles(userGroup, roles);
			}
			else
			{
				policy.UserRoleMapping.AddRoles(userGroup, roles);
			}

			// save
			PolicyAccess.Instance.Save(policy);

			return new WebServiceResult(true, string.Empty);
		}

		/// <summary>
		/// Gets the profile.
		/// </summary>
		/// <param name="securityPrincipal">The security principal.</param>
		/// <param name="organization">The organization.</param>
		/// <returns></returns>
		private Profile GetProfile(SecurityPrincipal securityPrincipal, Organization organization)
		{
			if (securityPrincipal == null)
			{
				throw new ArgumentNullException("securityPrincipal");
			}
			if (organization == null)
			{
				throw new ArgumentNullException("organization");
			}

			// check if a user is trying to get a profile for an organization that they don't have access to
			// this won't stop the creation of the profile, but only update it for what they have access to
			var profile = _securityPrincipalProfileCache.GetOrCreateProfile(securityPrincipal);
			if ((profile == null) || (profile.User == null)
				|| !PolicyHelper.Static.IsUserMappedInGlobalOrOrgPolicy(securityPrincipal, organization))
			{
				throw new SecurityException("User does not have access to organization",
					SecurityText.AccessDeniedForOrganization.FormatWith(organization.Name.Value),
					SecurityText.AccessDeniedForOrganization_Simple);
			}
			return profile;
		}

		#endregion

		/// <summary>
		/// XML-Serializable simplification of Dictionary&lt;&gt;(string, string), but with a NULLABLE Value slot
		/// </summary>
		#region KeyValuePairOfStringString class

		public class KeyValuePairOfStringString
		{
			/// <summary>
			/// Gets or sets the name of the key.
			/// </summary>
			/// <value>
			/// The name of the key.
			/// </value>
			public string Key { get; set; }

			/// <summary>
			/// Gets or sets the value.
			/// </summary>
			/// <value>
			/// The value.
			/// </value>
			public string? Value { get; set; }
		}

		#endregion
	}
}
