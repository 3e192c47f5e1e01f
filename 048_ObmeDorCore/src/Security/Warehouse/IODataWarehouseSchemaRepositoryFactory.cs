/*
 * Creates an OData warehouse schema repository that works through the given command executor.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Security.Warehouse
{
	public interface IODataWarehouseSchemaRepositoryFactory
	{
		IODataWarehouseSchemaRepository Create(IWarehouseCommandExecutor commandExecutor);
	}
}
