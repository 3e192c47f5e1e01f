using System;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models.Security;

/// <summary>
/// The client's changes to one policy: users added or changed, users removed and the viewer
/// access flag (read by UsersAndGroupsController.UpdatePolicy and, through
/// ResourcePolicyUpdateModel, ResourceSecurityController.UpdatePolicy).
/// </summary>
[UsedInTypeScript]
public class PolicyUpdateModel
{
    public Guid PolicyId { get; set; }
    public List<UserViewModel> NewOrModifiedUsers { get; set; } = [];
    public List<RemovedUserClientModel> RemovedUsers { get; set; } = [];
    public bool HasViewerAccess { get; set; }
}
