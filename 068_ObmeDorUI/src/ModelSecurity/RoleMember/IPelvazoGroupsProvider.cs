/*
 * Group-based role-member provider with an id and a name. It searches by query alone and resolves
 * a member name to users for a model, with the result wrapped in Maybe.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    public interface IPelvazoGroupsProvider
    {
        ProviderId Id { get; }

        string Name { get; }

        IEnumerable<RoleMemberSearchResult> Search(string query);

        Maybe<IReadOnlyList<IMemberUserResolutionResult>> ResolveUsers(IModelResource modelResource,
            string memberName);
    }
}
