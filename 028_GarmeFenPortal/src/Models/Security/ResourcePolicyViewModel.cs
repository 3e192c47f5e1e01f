using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.Security;

/// <summary>
/// A resource's policy as the resource security dialog shows it (ResourceSecurityController.
/// ResourcePolicy). IsOverridden is the resource's PolicyRoot flag, the value the client sends
/// back as ResourcePolicyUpdateModel.IsOverridden.
/// </summary>
[UsedInTypeScript]
public class ResourcePolicyViewModel
{
    public Guid PolicyId { get; }
    public string Name { get; }
    public List<PermissionViewModel> AvailablePermissions { get; }
    public bool HasViewerAccess { get; }
    public bool IsOverridden { get; }
    public List<UserViewModel> Users { get; }

    public ResourcePolicyViewModel(Guid policyId, string name, List<PermissionViewModel> availablePermissions, bool hasViewerAccess, bool isOverridden, List<UserViewModel> users)
    {
        PolicyId = policyId;
        Name = name;
        AvailablePermissions = availablePermissions;
        HasViewerAccess = hasViewerAccess;
        IsOverridden = isOverridden;
        Users = users;
    }
}
