using Pelvazo.Attributes;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Models.Security;

/// <summary>
/// A user or group found by the security dialogs' search (UsersAndGroupsController.Search,
/// ResourceSecurityController.Search). UserName is what the client sends back in a
/// UserViewModel, which the controllers look up again with SecurityPrincipal.FromProvider.
/// </summary>
[UsedInTypeScript]
public class UserResult
{
    public string UserName { get; }
    public string FullName { get; }
    public bool IsGroup { get; }
    public string DirectoryDescription { get; }

    public UserResult(SecurityPrincipal principal, string directoryDescription)
    {
        UserName = principal.UserId;
        FullName = principal.FullName;
        IsGroup = principal is Group;
        DirectoryDescription = directoryDescription;
    }
}
