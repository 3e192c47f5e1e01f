/*
 * Builds live warehouse options from their stored state, also taking a role name provider.
 */
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Security
{
	public interface IModelRoleWarehouseOptionsHydrater
	{
		IModelRoleWarehouseOptions Hydrate(IModelRoleWarehouseOptionsState state, IModelRoleNameProvider nameProvider);
	}
}
