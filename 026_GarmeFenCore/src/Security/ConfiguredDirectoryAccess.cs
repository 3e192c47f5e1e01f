/*
 * Routes each directory call to the directory access that matches the configured authentication
 * protocol, picking it again on every call through the Directory property. When the protocol has
 * no directory, each member returns a task that has already finished, holding an empty sequence,
 * null or false, so callers can always await the result. The same fallback also applies if the
 * chosen directory returns a null task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Security;

/// <summary>
/// The directory of the configured sign-in (<see cref="ISecurityConfiguration.AuthenticationProtocol"/>, read on each
/// call, so a changed configuration applies at once): Windows authentication reads Active Directory
/// (<see cref="ActiveDirectoryAccess"/>), Entra ID reads Microsoft Graph (<see cref="EntraIDMicrosoftGraphDirectoryAccess"/>).
/// The other sign-ins (OpenID Connect, WS-Federation, Azure AD B2C, none) have no directory to ask: it knows no users
/// or groups there, and the portal's stored profiles stand for them (ProfileUserDirectory, ProfileGroupProvider).
/// </summary>
[SingleInstance(As = new[] { typeof(IDirectoryAccess) })]
public class ConfiguredDirectoryAccess : IDirectoryAccess
{
    private readonly ISecurityConfiguration _configuration;
    // Lazy means a directory access is only built the first time a call reaches it, so a portal
    // configured for Entra ID never builds the Active Directory access. After that, the one
    // instance serves every later call.
    private readonly Lazy<ActiveDirectoryAccess> _activeDirectory;
    private readonly Lazy<EntraIDMicrosoftGraphDirectoryAccess> _entraId;

    public ConfiguredDirectoryAccess(ISecurityConfiguration configuration, Lazy<ActiveDirectoryAccess> activeDirectory,
                                     Lazy<EntraIDMicrosoftGraphDirectoryAccess> entraId)
    {
        _configuration = configuration;
        _activeDirectory = activeDirectory;
        _entraId = entraId;
    }

    // Null for every protocol except Windows and EntraId, so each member below uses ?. to skip the
    // call and ?? to supply its default.
    private IDirectoryAccess Directory =>
        _configuration.AuthenticationProtocol switch
        {
            AuthenticationProtocol.Windows => _activeDirectory.Value,
            AuthenticationProtocol.EntraId => _entraId.Value,
            _ => null
        };

    // With OpenID Connect configured, for example, Directory is null, and the result is an empty
    // user list made without any directory request.
    public Task<IEnumerable<User>> FindAllUsers(CancellationToken cancellationToken) =>
        Directory?.FindAllUsers(cancellationToken) ?? Task.FromResult(Enumerable.Empty<User>());

    public Task<IEnumerable<User>> FindPelvazoUsersByName(string searchFilter, CancellationToken cancellationToken) =>
        Directory?.FindPelvazoUsersByName(searchFilter, cancellationToken) ?? Task.FromResult(Enumerable.Empty<User>());

    public Task<IEnumerable<User>> GetAllUsersInGroup(Group group, CancellationToken cancellationToken) =>
        Directory?.GetAllUsersInGroup(group, cancellationToken) ?? Task.FromResult(Enumerable.Empty<User>());

    public Task<IEnumerable<Group>> GetAllSubgroups(Group group, CancellationToken cancellationToken) =>
        Directory?.GetAllSubgroups(group, cancellationToken) ?? Task.FromResult(Enumerable.Empty<Group>());

    // Gives a completed task holding null rather than a null task, so awaiting the result is
    // always valid.
    public Task<User> GetPelvazoUser(string userName, CancellationToken cancellationToken) =>
        Directory?.GetPelvazoUser(userName, cancellationToken) ?? Task.FromResult<User>(null);

    public Task<User> GetPelvazoUser(IIdentity userId, CancellationToken cancellationToken) =>
        Directory?.GetPelvazoUser(userId, cancellationToken) ?? Task.FromResult<User>(null);

    // Without a directory, no principal counts as a member of any group.
    public Task<bool> IsInGroup(SecurityPrincipal principal, Group group, CancellationToken cancellationToken) =>
        Directory?.IsInGroup(principal, group, cancellationToken) ?? Task.FromResult(false);

    public Task<IEnumerable<Group>> FindGroupsByName(string filter, CancellationToken cancellationToken) =>
        Directory?.FindGroupsByName(filter, cancellationToken) ?? Task.FromResult(Enumerable.Empty<Group>());

    public Task<IEnumerable<Group>> FindAllGroups(CancellationToken cancellationToken) =>
        Directory?.FindAllGroups(cancellationToken) ?? Task.FromResult(Enumerable.Empty<Group>());

    // Null here means "no such group", the same answer a directory gives for an unknown id.
    public Task<Group> GetGroup(object groupId, CancellationToken cancellationToken) =>
        Directory?.GetGroup(groupId, cancellationToken) ?? Task.FromResult<Group>(null);
}
