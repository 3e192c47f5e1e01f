/*
 * Manages roles in the warehouse. PublishRole returns a Result whose second type argument is a
 * list of users, DropRole works by role id, and RestrictPublishedRoleAccess acts on a
 * PublishedRole record.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Threading;
using ObmeDor.Core.Experimental;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Security.Warehouse
{
	public interface IWarehouseModelRolesManager
	{
		Result<Unit, IEnumerable<IUser>> PublishRole(IModelRole role, IEnumerable<IUser> users, CancellationToken cancellationToken);

		void DropRole(Guid roleId, CancellationToken cancellationToken);
		void RestrictPublishedRoleAccess(PublishedRole role, CancellationToken cancellationToken);
	}
}
