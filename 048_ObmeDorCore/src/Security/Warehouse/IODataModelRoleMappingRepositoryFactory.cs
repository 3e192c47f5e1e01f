/*
 * Creates an OData role mapping repository bound to a command executor.
 */
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Security.Warehouse
{
	public interface IODataModelRoleMappingRepositoryFactory
	{
		IODataModelRoleMappingRepository Create(IWarehouseCommandExecutor commandExecutor);
	}
}
