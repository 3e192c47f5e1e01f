using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Security;

/// <summary>
/// Group membership read from Active Directory through the directory principals (the synced wrappers of
/// System.DirectoryServices.AccountManagement). A user's authorization groups are the principal's own
/// (GetAuthorizationGroups), or, with the SearchTokenGroups setting on, the groups its "tokenGroups" attribute names
/// (one attribute read instead of a group search). Members and subgroups are followed through nested groups, each
/// group once.
/// </summary>
[SingleInstance(As = new[] { typeof(IActiveDirectoryService) })]
public class ActiveDirectoryService : IActiveDirectoryService
{
    private const string TokenGroups = "tokenGroups";

    private readonly ActiveDirectoryServiceOptions _options;
    private readonly IUncachedGroupPrincipalService _groups;

    public ActiveDirectoryService(ActiveDirectoryServiceOptions options, IUncachedGroupPrincipalService groups)
    {
        _options = options;
        _groups = groups;
    }

    public IEnumerable<IPrincipal> GetUserAuthorizationGroups(IUserPrincipal user)
    {
        if (!_options.SearchTokenGroups.Value)
            return user.AuthorizationGroups;

        user.RefreshCache(new[] { TokenGroups });
        var sids = user.Properties(TokenGroups)?.Cast<byte[]>() ?? Enumerable.Empty<byte[]>();
        return sids.Select(sid => (IPrincipal)_groups.FindByIdentity(user.Context.RealContext, new SecurityIdentifier(sid, 0).Value))
                   .Where(group => group != null)
                   .ToList();
    }

    public IReadOnlyCollection<IPrincipal> GetMembers(IGroupPrincipal principal) => principal.Members;

    public IEnumerable<User> AllUsersInGroup(IGroupPrincipal groupPrincipal) =>
        Members(groupPrincipal).OfType<IUserPrincipal>().Select(ToUser).ToList();

    public IEnumerable<Group> GetAllSubgroups(IGroupPrincipal groupPrincipal) =>
        Members(groupPrincipal).OfType<IGroupPrincipal>().Select(ToGroup).ToList();

    /// <summary>Every member of the group and of the groups nested in it (a group met twice is read once).</summary>
    private static IEnumerable<IPrincipal> Members(IGroupPrincipal group)
    {
        var seen = new HashSet<SecurityIdentifier> { group.Sid };
        var pending = new Queue<IGroupPrincipal>(new[] { group });
        while (pending.Count > 0)
        {
            foreach (var member in pending.Dequeue().Members)
            {
                if (member is IGroupPrincipal subgroup)
                {
                    if (!seen.Add(subgroup.Sid))
                        continue;
                    pending.Enqueue(subgroup);
                }
                yield return member;
            }
        }
    }

    /// <summary>A directory user as the portal names it: DOMAIN\account, its display name, its SID-based principal id.</summary>
    internal static User ToUser(IUserPrincipal user) =>
        new(user.DisplayName ?? user.Name, user.UserPrincipalName ?? user.SamAccountName, DomainName(user), new PrincipalId(user), user.EmailAddress);

    internal static Group ToGroup(IGroupPrincipal group) =>
        new(group.Name, group.SamAccountName ?? group.Name, DomainName(group), new PrincipalId(group));

    private static string DomainName(IPrincipal principal) =>
        principal.Context?.Name == null
            ? principal.SamAccountName
            : Pelvazo.Security.DomainUserNameExtensions.DomainUserName(principal.Context.Name, principal.SamAccountName);
}
