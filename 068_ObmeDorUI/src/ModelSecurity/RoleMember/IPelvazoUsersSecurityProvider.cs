/*
 * User-based provider with the same id, name and user resolution as the groups provider. Unlike
 * the groups provider, its Search also takes the model resource alongside the query.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    public interface IPelvazoUsersSecurityProvider
    {
        ProviderId Id { get; }

        string Name { get; }

        IEnumerable<RoleMemberSearchResult> Search(IModelResource modelResource, string query);

        Maybe<IReadOnlyList<IMemberUserResolutionResult>> ResolveUsers(IModelResource modelResource,
            string memberName);
    }
}
