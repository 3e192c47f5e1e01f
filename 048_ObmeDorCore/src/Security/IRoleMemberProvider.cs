/*
 * A source of role members with an id and a name. Search finds members by query text, and
 * ResolveUsers expands a named member of a given type into users, with the result wrapped in
 * Maybe.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.Security
{
	public interface IRoleMemberProvider
	{
		ProviderId Id { get; }
		string Name { get; }
		
		Task<IEnumerable<RoleMemberSearchResult>> Search(string query, CancellationToken cancellationToken);
		Task<Maybe<IReadOnlyList<IMemberUserResolutionResult>>> ResolveUsers(string memberName, string memberType, CancellationToken cancellationToken);
	}
}
