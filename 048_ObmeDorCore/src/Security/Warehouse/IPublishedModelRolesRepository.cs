/*
 * Tracks published roles by role id. SetPublishedRole stores the role name and SQL user name, and
 * reads return PublishedRole records one at a time or all at once.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Pelvazo.Collections;

namespace ObmeDor.Core.Security.Warehouse
{
	public interface IPublishedModelRolesRepository
	{
		PublishedRole GetPublishedRole(Guid roleId, CancellationToken cancellationToken);
		void SetPublishedRole(Guid roleId, string roleName, string sqlUserName);
		void RemovePublishedRole(Guid roleId);
		IEnumerable<PublishedRole> GetAll(CancellationToken cancellationToken);
	}
}
