/*
 * Exposes the SecurityService checks through the ISecurityService interface so callers can receive
 * them by injection. Each method ends in a SecurityService member of the same name, sometimes by
 * way of another overload here, and adds little beyond shaping arguments. Ensure* methods return
 * nothing and leave failure handling to SecurityService, while Can* methods return its boolean
 * answer. Overloads with no principal or user pass User.CurrentUser.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Threading;

namespace GarmeFen.Core.Security;

/// <summary>
/// Autofac registers one shared instance exposed as ISecurityService, so the class holds no
/// per-call state of its own.
/// </summary>
[SingleInstance(As = new[] { typeof(ISecurityService) })]
public class StaticSecurityService:ISecurityService
{
    // The tenant and global forms differ only in the action enum type, which picks the
    // SecurityService overload.
    public void EnsureCanPerform(TenantPermissionAction action, SecurityPrincipal securityPrincipal)
    {
        SecurityService.EnsureCanPerform(action, securityPrincipal);
    }

    public void EnsureCanPerform(GlobalPermissionAction action, SecurityPrincipal securityPrincipal)
    {
        SecurityService.EnsureCanPerform(action, securityPrincipal);
    }

    // Reduces the resource to its Properties before forwarding, so this gets the same check as the
    // ResourceProperties overload; a null resource throws NullReferenceException here.
    public void EnsureCanUse(Resource resource, SecurityPrincipal principal)
    {
        SecurityService.EnsureCanUse(resource.Properties, principal);
    }

    public void EnsureCanUse(ResourceProperties resourceProperties, SecurityPrincipal principal)
    {
        SecurityService.EnsureCanUse(resourceProperties, principal);
    }

    public void EnsureCanPerform(IOrganization organization, OrganizationPermissionAction action, SecurityPrincipal securityPrincipal)
    {
        SecurityService.EnsureCanPerform(organization, action, securityPrincipal);
    }

    public void EnsureCanOpen(ResourceProperties resourceProperties, SecurityPrincipal principal)
    {
        SecurityService.EnsureCanOpen(resourceProperties, principal);
    }

    public void EnsureCanDesign(IOrganization organization, Type resourceType, SecurityPrincipal securityPrincipal)
    {
        SecurityService.EnsureCanDesign(organization, resourceType, securityPrincipal);
    }

    public void EnsureCanDistribute(ResourceProperties resourceProperties, SecurityPrincipal principal)
    {
        SecurityService.EnsureCanDistribute(resourceProperties, principal);
    }

    public void EnsureCanExplore(ResourceProperties resourceProperties, SecurityPrincipal principal)
    {
        SecurityService.EnsureCanExplore(resourceProperties, principal);
    }

    // Forwards the whole Resource rather than its Properties, unlike EnsureCanUse above.
    public void EnsureCanManageResource(Resource resource, SecurityPrincipal principal)
    {
        SecurityService.EnsureCanManageResource(resource, principal);
    }

    public void EnsureCanManageResource(ResourceProperties resourceProperties, SecurityPrincipal principal)
    {
        SecurityService.EnsureCanManageResource(resourceProperties,principal);
    }

    public void EnsureCanManageSecurity(ResourceProperties resourceProperties, SecurityPrincipal principal)
    {
        SecurityService.EnsureCanManageSecurity(resourceProperties, principal);
    }

    public void EnsureCanManageSecurity(Resource resource, SecurityPrincipal principal)
    {
        SecurityService.EnsureCanManageSecurity(resource, principal);
    }

    // Reads User.CurrentUser on every call, so the answer is for whoever is current at that
    // moment, not when this shared instance was created.
    public bool CanOpen(ResourceProperties resourceProperties)
    {
        return SecurityService.CanOpen(resourceProperties, User.CurrentUser);
    }

    public bool CanOpen(ResourceProperties resourceProperties, SecurityPrincipal principal)
    {
        return SecurityService.CanOpen(resourceProperties, principal);         
    }

    public bool CanManageSecurity(Resource resource)
    {
        return SecurityService.CanManageSecurity(resource, User.CurrentUser);                
    }

    public bool CanManageSecurity(ResourceProperties resourceProperties)
    {
        return SecurityService.CanManageSecurity(resourceProperties, User.CurrentUser);
    }

    // Like CanManageResources, CanDistribute, CanExplore and the constraint form of CanPerform,
    // this overload takes a User rather than a SecurityPrincipal.
    public bool CanManageSecurity(ResourceProperties resourceProperties, User user)
    {
        return SecurityService.CanManageSecurity(resourceProperties,user);
        
    }

    public bool CanManageResources(Resource resource)
    {
        return SecurityService.CanManageResources(resource, User.CurrentUser);     
    }

    public bool CanManageResources(ResourceProperties resourceProperties)
    {
        return SecurityService.CanManageResources(resourceProperties, User.CurrentUser);
    }

    public bool CanManageResources(ResourceProperties resourceProperties, User currentUser)
    {
        return SecurityService.CanManageResources(resourceProperties, currentUser);
    }

    public bool CanDistribute(ResourceProperties resourceProperties, User currentUser)
    {
        return SecurityService.CanDistribute(resourceProperties, currentUser);
    }

    public bool CanExplore(ResourceProperties resourceProperties, User user)
    {
        return SecurityService.CanExplore(resourceProperties, user);
    }

    public bool CanDesignType(IOrganization organization, Type resourceType)
    {
        return SecurityService.CanDesignType(organization, resourceType, User.CurrentUser);
    }

    public bool CanDesignType(Resource resource, SecurityPrincipal securityPrincipal)
    {
        return SecurityService.CanDesignType(resource, securityPrincipal);
    }

    public bool CanDesignType(IOrganization organization, Type resourceType, SecurityPrincipal securityPrincipal)
    {
        return SecurityService.CanDesignType(organization, resourceType, securityPrincipal);
    }

    public bool CanOpenType(IOrganization organization, Type resourceType, SecurityPrincipal securityPrincipal)
    {
        return SecurityService.CanOpenType(organization, resourceType, securityPrincipal);
    }

    // Checks an action given as an IPermissionActionConstraint against one resource's properties
    // for the given user.
    public bool CanPerform(ResourceProperties resourceProperties, IPermissionActionConstraint actionConstraint, User currentUser)
    {
        return SecurityService.CanPerform(resourceProperties, actionConstraint, currentUser);
    }

    public bool CanPerform(GlobalPermissionAction globalPermissionAction)
    {
        return SecurityService.CanPerform(globalPermissionAction, User.CurrentUser);
    }

    public bool CanPerform(GlobalPermissionAction globalPermissionAction, SecurityPrincipal principal)
    {
        return SecurityService.CanPerform(globalPermissionAction,principal);
    }

    // Goes through the two-argument overload below instead of calling SecurityService directly, so
    // any change made there applies here as well.
    public bool CanPerform(TenantPermissionAction tenantPermissionAction)
    {
        return CanPerform(tenantPermissionAction, User.CurrentUser);
    }

    public bool CanPerform(TenantPermissionAction tenantPermissionAction, SecurityPrincipal principal)
    {
        return SecurityService.CanPerform(tenantPermissionAction,principal);
    }

    // Lets callers pass any enum action; it is wrapped in a PermissionActionConstraint and checked
    // through the constraint overload below, so both forms give the same result.
    public bool CanPerform(IOrganization organization, Enum action, SecurityPrincipal principal)
    {
        return CanPerform(organization, new PermissionActionConstraint(action), principal);
    }

    public bool CanPerform(IOrganization organization, IPermissionActionConstraint actionConstraint, SecurityPrincipal principal)
    {
        return SecurityService.CanPerform(organization, actionConstraint, principal);
    }

    public bool CanUse(ResourceProperties properties, SecurityPrincipal principal)
    {
        return SecurityService.CanUse(properties, principal);
    }

    public bool CanImport(Resource resource, SecurityPrincipal securityPrincipal)
    {
        return SecurityService.CanImport(resource, securityPrincipal);
    }

    // Works from a set of roles rather than a principal or resource; what an empty set yields is
    // decided by SecurityService.
    public bool CanManageSecurityOrDesignAnyResource(IEnumerable<Role> roles)
    {
        return SecurityService.CanManageSecurityOrDesignAnyResource(roles);
    }
}
