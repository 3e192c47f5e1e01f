/*
 * Creates a published-roles repository that works through a command executor.
 */
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Security.Warehouse
{
	public interface IPublishedModelRolesRepositoryFactory
	{
		IPublishedModelRolesRepository Create(IWarehouseCommandExecutor commandExecutor);
	}
}
