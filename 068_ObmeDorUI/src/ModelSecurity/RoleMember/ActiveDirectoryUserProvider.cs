/*
 * Looks up individual directory users through IDirectoryAccess, searching them by name and
 * resolving one name to a single user entry. Search copies the mapped results into a list, so the
 * directory result is read once, at call time. The class is registered as a single instance
 * sharing one directoryAccess.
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

[SingleInstance(As = new[] { typeof(IActiveDirectoryUserProvider) })]
public class ActiveDirectoryUserProvider : IActiveDirectoryUserProvider
{
    private IDirectoryAccess directoryAccess;

    public ActiveDirectoryUserProvider(
        IDirectoryAccess directoryAccess)
    {
        this.directoryAccess = directoryAccess;
    }

    public async Task<IEnumerable<RoleMemberSearchResult>> Search(
        string query,
        CancellationToken cancellationToken)
    {
        var result = await directoryAccess
            .FindPelvazoUsersByName(query, cancellationToken)
            .ConfigureAwait(false);

        return result
            .Select(u => new RoleMemberSearchResult(
                u.UserId,
                u.FullName,
                string.Empty))
            .ToList();
    }

    public async Task<Maybe<IReadOnlyList<IMemberUserResolutionResult>>> ResolveUsers(
        string name,
        string memberType,
        CancellationToken cancellationToken)
    {
        // The looked-up user goes through the Maybe overload that takes a selector, which maps it
        // to a one-element read-only list of SuccessfulMemberUserResolutionResult; unlike the
        // group provider, this method has no explicit null check.
        return (await directoryAccess
            .GetPelvazoUser(name, cancellationToken)
            .ConfigureAwait(false))
            .Maybe(
                user => CollectionExtensions
                    .ToEnumerable<IMemberUserResolutionResult>(
                        new SuccessfulMemberUserResolutionResult(user))
                    .ToReadOnlyList<IMemberUserResolutionResult>());
    }

    public ProviderId Id => new("Pelvazo AD Users 163B6D00-8731-4A72-9098-78FBFBA30FB1");

    public string Name => RoleText.ActiveDirectoryUserProvider;
}
