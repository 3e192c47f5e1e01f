using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Security;

/// <summary>
/// The configured directory (<see cref="IDirectoryAccess"/>) for the synchronous callers (DirectoryAccessService, the
/// OLAP query user, the user details): each call waits for the directory's answer. The call runs off the caller's
/// synchronization context, so a request thread waiting on it can't block the directory's continuations.
/// </summary>
[SingleInstance(As = new[] { typeof(ISyncDirectoryAccess) })]
public class SyncDirectoryAccess : ISyncDirectoryAccess
{
    private readonly IDirectoryAccess _directory;

    public SyncDirectoryAccess(IDirectoryAccess directory)
    {
        _directory = directory;
    }

    public IEnumerable<User> FindAllUsers() => Wait(t => _directory.FindAllUsers(t)).ToList();

    public IEnumerable<User> FindPelvazoUsersByName(string searchFilter) => Wait(t => _directory.FindPelvazoUsersByName(searchFilter, t)).ToList();

    public IEnumerable<User> GetAllUsersInGroup(Group group) => Wait(t => _directory.GetAllUsersInGroup(group, t)).ToList();

    public IEnumerable<Group> GetAllSubgroups(Group group) => Wait(t => _directory.GetAllSubgroups(group, t)).ToList();

    public User GetPelvazoUser(string userName) => Wait(t => _directory.GetPelvazoUser(userName, t));

    public User GetPelvazoUser(IIdentity userId) => Wait(t => _directory.GetPelvazoUser(userId, t));

    public bool IsInGroup(SecurityPrincipal principal, Group group) => Wait(t => _directory.IsInGroup(principal, group, t));

    public IEnumerable<Group> FindGroupsByName(string filter) => Wait(t => _directory.FindGroupsByName(filter, t)).ToList();

    public IEnumerable<Group> FindAllGroups() => Wait(t => _directory.FindAllGroups(t)).ToList();

    public Group GetGroup(object groupId) => Wait(t => _directory.GetGroup(groupId, t));

    private static T Wait<T>(System.Func<CancellationToken, Task<T>> call) =>
        Task.Run(() => call(CancellationToken.None)).GetAwaiter().GetResult();
}
