using Autofac.AttributeExtensions;
using ObmeDor.Core.Warehouse;


namespace ObmeDor.Core.Security.Warehouse;

[SingleInstance(As = [typeof(IODataWarehouseSchemaRepositoryFactory)])]
public class ODataWarehouseSchemaRepositoryFactory : IODataWarehouseSchemaRepositoryFactory
{
    /// <summary>
    /// Creates a new instance of <see cref="IODataWarehouseSchemaRepository"/> which is used for storing and retrieving
    /// schema information about odata sources.
    /// </summary>
    /// <param name="commandExecutor">WarehouseCommandExecutor for the warehouse which should be interrogated for state.
    /// </param>
    /// <returns>An instance of <see cref="IODataWarehouseSchemaRepository"/></returns>
    public IODataWarehouseSchemaRepository Create(IWarehouseCommandExecutor commandExecutor)
    {
        return new ODataWarehouseSchemaRepository(commandExecutor);
    }
}
