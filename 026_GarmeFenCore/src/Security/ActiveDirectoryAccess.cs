using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Security;

/// <summary>
/// The on-premises directory (Windows authentication): users and groups of this machine's domain, read through
/// System.DirectoryServices.AccountManagement, memberships through <see cref="IActiveDirectoryService"/>. A user's name
/// is DOMAIN\account (or any name <see cref="PrincipalId.FromUserName"/> reads); searches match the account or display
/// name. Registered as itself: <see cref="ConfiguredDirectoryAccess"/> picks it under Windows authentication.
/// </summary>
[SingleInstance(AsImplementedInterfaces = false)]
public class ActiveDirectoryAccess : IDirectoryAccess
{
    private readonly IActiveDirectoryService _activeDirectory;

    public ActiveDirectoryAccess(IActiveDirectoryService activeDirectory)
    {
        _activeDirectory = activeDirectory;
    }

    public Task<IEnumerable<User>> FindAllUsers(CancellationToken cancellationToken) => FindPelvazoUsersByName(null, cancellationToken);

    public Task<IEnumerable<User>> FindPelvazoUsersByName(string searchFilter, CancellationToken cancellationToken) =>
        Task.FromResult<IEnumerable<User>>(
            Search(found => ActiveDirectoryService.ToUser(new SyncedUserPrincipal((UserPrincipal)found)),
                   context => new UserPrincipal(context) { SamAccountName = Pattern(searchFilter) },
                   context => new UserPrincipal(context) { DisplayName = Pattern(searchFilter) }));

    public Task<IEnumerable<Group>> FindGroupsByName(string filter, CancellationToken cancellationToken) =>
        Task.FromResult<IEnumerable<Group>>(
            Search(found => ActiveDirectoryService.ToGroup(new SyncedGroupPrincipal((GroupPrincipal)found)),
                   context => new GroupPrincipal(context) { SamAccountName = Pattern(filter) },
                   context => new GroupPrincipal(context) { DisplayName = Pattern(filter) }));

    public Task<IEnumerable<Group>> FindAllGroups(CancellationToken cancellationToken) => FindGroupsByName(null, cancellationToken);

    public Task<IEnumerable<User>> GetAllUsersInGroup(Group group, CancellationToken cancellationToken) =>
        Task.FromResult(GroupPrincipal(group) is { } principal ? _activeDirectory.AllUsersInGroup(principal) : Enumerable.Empty<User>());

    public Task<IEnumerable<Group>> GetAllSubgroups(Group group, CancellationToken cancellationToken) =>
        Task.FromResult(GroupPrincipal(group) is { } principal ? _activeDirectory.GetAllSubgroups(principal) : Enumerable.Empty<Group>());

    public Task<User> GetPelvazoUser(string userName, CancellationToken cancellationToken) =>
        Task.FromResult(string.IsNullOrEmpty(userName)
            ? null
            : PrincipalHelper.FindPrincipal(PrincipalId.FromUserName(userName)) is IUserPrincipal user ? ActiveDirectoryService.ToUser(user) : null);

    public Task<User> GetPelvazoUser(IIdentity userId, CancellationToken cancellationToken) => GetPelvazoUser(userId?.Name, cancellationToken);

    /// <summary>The principal is in the group when the group is one of its authorization groups (nested ones included).</summary>
    public Task<bool> IsInGroup(SecurityPrincipal principal, Group group, CancellationToken cancellationToken)
    {
        var groupSid = (group.Id as PrincipalId)?.Identity;
        if (groupSid == null || !(Principal(principal.Id) is IUserPrincipal user))
            return Task.FromResult(false);
        return Task.FromResult(_activeDirectory.GetUserAuthorizationGroups(user).Any(g => g.Sid?.Value == groupSid));
    }

    public Task<Group> GetGroup(object groupId, CancellationToken cancellationToken) =>
        Task.FromResult(Principal(groupId) is IGroupPrincipal group ? ActiveDirectoryService.ToGroup(group) : null);

    /// <summary>
    /// Whether the user is in this machine's Administrators group (BUILTIN\Administrators), directly or through
    /// nested groups.
    /// </summary>
    public bool IsUserLocalAdmin(string userName)
    {
        var administrators = PrincipalHelper.FromBuiltInGroup(WindowsBuiltInRole.Administrator);
        // A bare account name is this machine's account, as PrincipalHelper.ValidateUser reads it.
        var userId = PrincipalId.FromUserName(userName);
        userId.ContextType ??= ContextType.Machine;
        if (!(Principal(userId) is IUserPrincipal user) || !(Principal(administrators.Id) is IGroupPrincipal group))
            return false;
        var memberId = new PrincipalId(user);
        return _activeDirectory.AllUsersInGroup(group).Any(member => Equals(member.Id, memberId));
    }

    private static IGroupPrincipal GroupPrincipal(Group group) => Principal(group.Id) as IGroupPrincipal;

    /// <summary>The directory principal an id names: a principal id, or a name (DOMAIN\account, "context, identity").</summary>
    private static IPrincipal Principal(object id) =>
        id switch
        {
            PrincipalId principalId => PrincipalHelper.FindPrincipal(principalId),
            string name when name.Length > 0 => PrincipalHelper.FindPrincipal(PrincipalId.FromUserName(name)),
            _ => null
        };

    private static string Pattern(string filter) => string.IsNullOrEmpty(filter) ? "*" : "*" + filter + "*";

    /// <summary>
    /// The principals of this machine's domain that one of the examples matches, each once, read while the domain's
    /// context is open.
    /// </summary>
    private static List<T> Search<T>(System.Func<Principal, T> read, params System.Func<PrincipalContext, Principal>[] examples)
    {
        using var context = PrincipalHelper.GetContext(ContextType.Domain, PrincipalHelper.CurrentDomainName);
        var found = new List<Principal>();
        foreach (var example in examples)
        {
            using var searcher = new PrincipalSearcher(example(context));
            found.AddRange(searcher.FindAll().Where(p => found.All(f => f.Sid != p.Sid)));
        }
        return found.Select(read).ToList();
    }
}
