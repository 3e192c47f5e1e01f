/*
 * Client view models for a user's access entry and for a user who has been removed, each
 * identified by name and hash code.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
namespace GarmeFen.Portal.Models.Security;
[UsedInTypeScript]
public class UserViewModel
{
    public bool IsPartner { get; set; }
    public string UserName { get; set; }
    public string FullName { get; set; }
    public int HashCode { get; set; }
    public List<string> RoleIds { get; } = [];
    public bool PendingInvite { get; set; }
    /// <summary>
    /// Getter-only, so only the parameterized constructor can set it; the parameterless one leaves
    /// it false.
    /// </summary>
    public bool IsCurrentUserAccess { get; }
    public string DirectoryDescription { get; set; }

    public UserViewModel() 
    {
        
    }

    public UserViewModel(string userName, string fullName, int hashCode, List<string> roleIds, bool isCurrentUserAccess = false, bool isPartner = false, bool pendingInvite = false, string directoryDescription = "")
    {
        UserName = userName;
        FullName = fullName;
        HashCode = hashCode;
        // Replaces the empty list from the initializer with the caller's list, so later changes to
        // either list show in both.
        RoleIds = roleIds;
        IsCurrentUserAccess = isCurrentUserAccess;
        IsPartner = isPartner;
        PendingInvite = pendingInvite;
        DirectoryDescription = directoryDescription;
    }
}

[UsedInTypeScript]
public class RemovedUserClientModel
{
    public string FullName { get; set; }
    public int HashCode { get; set; }
}
