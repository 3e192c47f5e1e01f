/*
 * Asynchronous directory queries against the Azure AD Graph client. They cover generic queryable
 * sets, object lookup by id, group members, group membership checks and a principal's groups.
 */
using System;
using System.Collections.Generic;
using Microsoft.Azure.ActiveDirectory.GraphClient;
using System.Threading;
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;
using System.Threading.Tasks;

namespace GarmeFen.Core.Security;

public interface IAzureGraphApiDirectoryAccess
{
	/// <summary>
	/// getQueryableSet picks which set to query from the supplied client, and the matching items
	/// come back as a task.
	/// </summary>
	Task<IEnumerable<T>> QueryAsync<T>(Func<IActiveDirectoryClient, IReadOnlyQueryableSet<T>> getQueryableSet, CancellationToken cancellationToken);
	Task<IDirectoryObject> FindDirectoryObject(string objectId, CancellationToken cancellationToken);
	Task<IEnumerable<IDirectoryObject>> GroupMembers(IGroup group, CancellationToken cancellationToken);
	Task<bool> IsInGroup(IDirectoryObject principalObject, ClaimsId groupId, CancellationToken cancellationToken);
	Task<IEnumerable<string>> Groups(IDirectoryObject principalObject, CancellationToken cancellationToken);
}
