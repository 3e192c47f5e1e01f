/*
 * A publishing job that exposes any warehouse exception, the users listed as publish errors, and
 * the role wrapped in Maybe.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;
using ObmeDor.Core.Jobs;
using System.Collections.Generic;
using Pelvazo.Collections;

namespace ObmeDor.Core.Security.Warehouse
{
	public interface IPublishModelRoleJob : IJob
	{
		WarehouseException Exception { get; }
		IReadOnlyList<IUser> PublishRoleErrors { get; }
		Maybe<IModelRole> Role { get; }
	}
}
