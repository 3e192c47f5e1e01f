/*
 * Queries the Azure AD Graph client library asynchronously: arbitrary queryable sets, single
 * directory objects, group members, membership checks and group ids. Its five members mirror
 * IUncachedAzureGraphApiDirectoryAccess, except that each one here also takes a cancellation
 * token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Azure.ActiveDirectory.GraphClient;
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;

namespace GarmeFen.Core.Security
{
	public interface IRetryingAzureGraphApiDirectoryAccess
	{
		Task<IEnumerable<T>> QueryAsync<T>(Func<IActiveDirectoryClient, IReadOnlyQueryableSet<T>> getQueryableSet, CancellationToken cancellationToken);
		Task<IDirectoryObject> FindDirectoryObject(string objectId, CancellationToken cancellationToken);
		Task<IEnumerable<IDirectoryObject>> GroupMembers(IGroup group, CancellationToken cancellationToken);
		Task<bool> IsInGroup(IDirectoryObject principalObject, ClaimsId groupId, CancellationToken cancellationToken);
		Task<IEnumerable<string>> Groups(IDirectoryObject principalObject, CancellationToken cancellationToken);
	}
}
