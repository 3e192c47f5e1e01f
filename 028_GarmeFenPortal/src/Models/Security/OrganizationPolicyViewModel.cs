using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.Security;

/// <summary>
/// One policy the users-and-groups page offers: an organization's root policy or the global
/// policy, with the roles that may be assigned in it (UsersAndGroupsController.AccessiblePolicies).
/// </summary>
[UsedInTypeScript]
public class OrganizationPolicyViewModel
{
    public Guid PolicyId { get; }
    public string Name { get; }
    public List<RoleViewModel> Roles { get; }
    public bool HasViewerAccess { get; }

    public OrganizationPolicyViewModel(Guid policyId, string name, List<RoleViewModel> roles, bool hasViewerAccess)
    {
        PolicyId = policyId;
        Name = name;
        Roles = roles;
        HasViewerAccess = hasViewerAccess;
    }
}
