/*
 * Offers Entra ID groups as role members through the Graph access held by
 * ITabularEntraIdGraphAccessProvider. Both methods do their work only when GraphAccess has a
 * value; otherwise they fall back to an empty search result or to None. Search keys each group by
 * its display name. ResolveUsers finds a group by that same display name and expands it into its
 * members, turning any failure into a single unresolved entry.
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

[InstancePerDependency(As = new[] { typeof(ITabularEntraIdGroupsProvider) })]
public class TabularEntraIdGroupsProvider : ITabularEntraIdGroupsProvider
{
    private readonly ITabularEntraIdGraphAccessProvider graphAccessProvider;
    private readonly ILogger logger;

    public TabularEntraIdGroupsProvider(
        ITabularEntraIdGraphAccessProvider graphAccessProvider,
        ILogger logger)
    {
        this.graphAccessProvider = graphAccessProvider;
        this.logger = logger;
    }

    public ProviderId Id => new("Tabular Entra ID Groups 8F5C3B2E-AD4E-5A7F-9B6C-2E3F4A5B6C7D");

    public string Name => RoleText.TabularEntraIdGroupsProvider;

    public async Task<IEnumerable<RoleMemberSearchResult>> Search(
        string query,
        CancellationToken cancellationToken)
    {
        // Select builds a task only when Graph access exists. Otherwise Or supplies an already
        // completed empty task, and whichever task was chosen is awaited.
        return await graphAccessProvider.GraphAccess
            .Select(async graphAccess =>
            {
                var groups = await graphAccess.FindAllGroupsAsync(query, cancellationToken).ConfigureAwait(false);
                // The display name serves as both the identifier and the shown text, and it is the
                // value ResolveUsers later looks up by.
                return groups.Select(g => new RoleMemberSearchResult(
                    g.DisplayName,
                    g.DisplayName,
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
                    var group = await graphAccess
                        .GetGroupByDisplayNameAsync(memberName, cancellationToken)
                        .ConfigureAwait(false);

                    // When no group has that display name, the result is None rather than an empty
                    // member list.
                    if (group is null)
                    {
                        return Maybe.None<IReadOnlyList<IMemberUserResolutionResult>>();
                    }

                    var users = await graphAccess
                        .GetAllGroupMembersAsync(group, cancellationToken)
                        .ConfigureAwait(false);

                    // Each member's shown name comes from FriendlyName. For example, display name
                    // Ann with principal name ann-upn becomes "Ann (ann-upn)", and it becomes just
                    // ann-upn when the display name is null.
                    return users
                        .Select(u => (IMemberUserResolutionResult)new SuccessfulMemberUserResolutionResult(
                            null,
                            u.UserPrincipalName,
                            u.Mail,
                            EntraIdUserFormatting.FriendlyName(u.DisplayName, u.UserPrincipalName)))
                        .ToReadOnlyList()
                        .Maybe();
                }
                catch (System.Exception exception)
                {
                    // The catch covers every exception in the lookup, including
                    // OperationCanceledException from the token. Cancellation therefore also ends
                    // up as a logged, unresolved member instead of a thrown error.
                    logger.Warning(exception, "Failed to resolve Entra ID group {MemberName}", memberName);
                    return new[] { new UnresolvedMemberUserResolutionResult(memberName) }
                        .ToReadOnlyList<IMemberUserResolutionResult>()
                        .Maybe();
                }
            })
            .Or(Task.FromResult(Maybe.None<IReadOnlyList<IMemberUserResolutionResult>>()))
            .ConfigureAwait(false);
    }
}
