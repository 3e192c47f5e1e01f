/*
 * Offers individual Entra ID users as role members through the Graph access held by
 * ITabularEntraIdGraphAccessProvider. Search keys each user by user principal name and shows the
 * FriendlyName form. ResolveUsers looks up one user by name and returns it as a single resolved
 * entry. Without Graph access, both methods return an empty result or None without calling Graph,
 * and lookup failures become one unresolved entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.Experimental;
using ObmeDor.Core.Security;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.ModelSecurity.RoleMember;

[InstancePerDependency(As = new[] { typeof(ITabularEntraIdUsersProvider) })]
public class TabularEntraIdUsersProvider : ITabularEntraIdUsersProvider
{
    private readonly ITabularEntraIdGraphAccessProvider graphAccessProvider;
    private readonly ILogger logger;

    public TabularEntraIdUsersProvider(
        ITabularEntraIdGraphAccessProvider graphAccessProvider,
        ILogger logger)
    {
        this.graphAccessProvider = graphAccessProvider;
        this.logger = logger;
    }

    public ProviderId Id => new("Tabular Entra ID Users 7E4B2A1F-9C3D-4F6E-8A5B-1D2E3F4A5B6C");

    public string Name => RoleText.TabularEntraIdUsersProvider;

    public async Task<IEnumerable<RoleMemberSearchResult>> Search(
        string query,
        CancellationToken cancellationToken)
    {
        // When GraphAccess is None the lambda never runs, and the already completed empty task is
        // awaited instead.
        return await graphAccessProvider.GraphAccess
            .Select(async graphAccess =>
            {
                var users = await graphAccess.FindAllUsersAsync(query, cancellationToken).ConfigureAwait(false);
                return users.Select(u => new RoleMemberSearchResult(
                    u.UserPrincipalName,
                    EntraIdUserFormatting.FriendlyName(u.DisplayName, u.UserPrincipalName),
                    string.Empty));
            })
            .Or(Task.FromResult(Enumerable.Empty<RoleMemberSearchResult>()))
            .ConfigureAwait(false);
    }

    public async Task<Maybe<IReadOnlyList<IMemberUserResolutionResult>>> ResolveUsers(
        string memberName,
        string memberType,
        CancellationToken cancellationToken)
    {
        return await graphAccessProvider.GraphAccess
            .Select(async graphAccess =>
            {
                try
                {
                    var user = await graphAccess
                        .GetUserByNameAsync(memberName, cancellationToken)
                        .ConfigureAwait(false);

                    // An unknown name gives None, which differs from the single unresolved entry
                    // returned when an exception is thrown.
                    if (user is null)
                    {
                        return Maybe.None<IReadOnlyList<IMemberUserResolutionResult>>();
                    }

                    var resolved = new SuccessfulMemberUserResolutionResult(
                        null,
                        user.UserPrincipalName,
                        user.Mail,
                        EntraIdUserFormatting.FriendlyName(user.DisplayName, user.UserPrincipalName));

                    return new[] { resolved }.ToReadOnlyList<IMemberUserResolutionResult>().Maybe();
                }
                catch (System.Exception exception)
                {
                    // Any exception, cancellation included, is logged as a warning and turned into
                    // a one-element list holding an UnresolvedMemberUserResolutionResult for the
                    // requested name.
                    logger.Warning(exception, "Failed to resolve Entra ID user {MemberName}", memberName);
                    return new IMemberUserResolutionResult[] { new UnresolvedMemberUserResolutionResult(memberName) }
                        .ToReadOnlyList()
                        .Maybe();
                }
            })
            .Or(Task.FromResult(Maybe.None<IReadOnlyList<IMemberUserResolutionResult>>()))
            .ConfigureAwait(false);
    }
}
