/*
 * Queries the Azure AD Graph client library asynchronously; none of these members takes a
 * cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Azure.ActiveDirectory.GraphClient;
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;

namespace GarmeFen.Core.Security
{
	public interface IUncachedAzureGraphApiDirectoryAccess
	{
		/// <summary>
		/// The caller passes a function that picks a queryable set from the client, and the task
		/// yields that set's results as an enumerable.
		/// </summary>
		Task<IEnumerable<T>> QueryAsync<T>(Func<IActiveDirectoryClient, IReadOnlyQueryableSet<T>> getQueryableSet);
		Task<IDirectoryObject> FindDirectoryObject(string objectId);
		Task<IEnumerable<IDirectoryObject>> GroupMembers(IGroup group);
		Task<bool> IsInGroup(IDirectoryObject principalObject, ClaimsId groupId);
		Task<IEnumerable<string>> Groups(IDirectoryObject principalObject);
	}
}
