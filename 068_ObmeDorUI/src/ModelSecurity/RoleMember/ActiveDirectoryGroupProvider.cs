/*
 * Looks up directory groups through IDirectoryAccess so they can be picked as role members, and
 * expands a named group into its users. Search maps each found group to a search result keyed by
 * the group's UserId. ResolveUsers first fetches the group by name and then lists every user in
 * it. The class is registered as a single instance, so all callers share one directoryAccess.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.Experimental;
using ObmeDor.Core.Security;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.ModelSecurity.RoleMember;

[SingleInstance(As = new[] { typeof(IActiveDirectoryGroupProvider) })]
public class ActiveDirectoryGroupProvider : IActiveDirectoryGroupProvider
{
    private IDirectoryAccess directoryAccess;
    
    public ActiveDirectoryGroupProvider(
        IDirectoryAccess directoryAccess)
    {
        this.directoryAccess = directoryAccess;
    }
    
    public async Task<IEnumerable<RoleMemberSearchResult>> Search(
        string query,
        CancellationToken cancellationToken)
    {
        var result = await directoryAccess
            .FindGroupsByName(
                query,
                cancellationToken)
            .ConfigureAwait(false);

        // The Select is not materialized, so the mapping runs each time the caller enumerates the
        // result, and the description slot is always empty.
        return result
            .Select(g => new RoleMemberSearchResult(
                g.UserId,
                g.FullName,
                string.Empty));
    }

    public async Task<Maybe<IReadOnlyList<IMemberUserResolutionResult>>> ResolveUsers(
        string name,
        string memberType,
        CancellationToken cancellationToken)
    {
        var group = await directoryAccess
            .GetGroup(
                name,
                cancellationToken)
            .ConfigureAwait(false);

        // A missing group yields None, so a name that does not exist is kept apart from a group
        // that was found, and the member lookup is skipped.
        if (group == null)
        {
            return Maybe.None<IReadOnlyList<IMemberUserResolutionResult>>();
        }

        var users = await directoryAccess
            .GetAllUsersInGroup(
                group,
                cancellationToken)
            .ConfigureAwait(false);

        return users
            .Select(u => new SuccessfulMemberUserResolutionResult(u))
            .ToReadOnlyList<IMemberUserResolutionResult>()
            .Maybe();

    }

    public ProviderId Id => new("Pelvazo AD Groups 574233D7-D757-4C86-9CB2-52310B463603");
    public string Name => RoleText.ActiveDirectoryGroupProvider;
}
