/*
 * Renames a solution's data warehouse to a new name and, unless the model is judged
 * warehouse-only, renames its cube database to the same name. The warehouse rename runs first,
 * through a command executor that is disposed before the cube step starts. The warehouse database
 * name comes from matching the configured server kind. Provisioned Azure SQL derives a physical
 * name from the new name, and every other kind uses the name unchanged. The cube executor is
 * created from the model's data.
 */
using GarmeFen.Core.Security;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public class SolutionUpgradeWarehouseAndCubeRenamer : ISolutionUpgradeWarehouseAndCubeRenamer
{
    public SolutionUpgradeWarehouseAndCubeRenamer(IModelResource model, IWarehouseConnectionProvider warehouseConnectionProvider, ICubeConnectionProvider cubeConnectionProvider, IWarehouseOnlyModelResourceJudge warehouseOnlyModelResourceJudge, IConfiguredWarehouseServerFactory configuredWarehouseServerFactory)
    {
        _model = model;
        _warehouseConnectionProvider = warehouseConnectionProvider;
        _cubeConnectionProvider = cubeConnectionProvider;
        _warehouseOnlyModelResourceJudge = warehouseOnlyModelResourceJudge;
        _configuredWarehouseServerFactory = configuredWarehouseServerFactory;
    }

    /// <summary>
    /// The warehouse step comes first, so if it throws, the cube keeps its old name. The cube
    /// always receives newName itself, not the derived warehouse database name.
    /// </summary>
    public void RenameDataWarehouseAndCube(string newName, IWarehouseServerState warehouseServer, OrganizationId organizationId)
    {
        using (IWarehouseCommandExecutor warehouseCommandExecutor = _warehouseConnectionProvider.CreateCommandExecutor())
        {
            string databaseName = GetWarehouseDatabaseName(newName, warehouseServer, organizationId);
            warehouseCommandExecutor.RenameWarehouse(databaseName);
        }

        // The cube rename runs only when the judge reports that the model is not warehouse-only.
        if (!_warehouseOnlyModelResourceJudge.IsWarehouseOnly(_model))
        {
            using (var cubeCommandExecutor = _cubeConnectionProvider.CreateCommandExecutor(_model.Data))
            {
                cubeCommandExecutor.RenameDatabase(newName);
            }
        }
    }

    private string GetWarehouseDatabaseName(string newName, IWarehouseServerState warehouseServer, OrganizationId organizationId)
    {
        // Match takes one handler per server kind. Only the provisioned Azure SQL handler
        // transforms newName, through GetPhysicalDatabaseName. The other three handlers return
        // newName as given.
        return _configuredWarehouseServerFactory.Create(warehouseServer, organizationId).Match(forMsSqlServer, forProvisionedAzureSql, forProvisionedMsSqlServer, forByoAzureSql);

        string forMsSqlServer(IConfiguredMsSqlServerWarehouseServer sqlServer) => newName;

        string forProvisionedAzureSql(IConfiguredProvisionedAzureSqlWarehouseServer provisionedAzureSql) => provisionedAzureSql.GetPhysicalDatabaseName(newName);

        string forProvisionedMsSqlServer(IConfiguredProvisionedMsSqlServerWarehouseServer provisionedSqlServer) => newName;

        string forByoAzureSql(IConfiguredByoAzureSqlWarehouseServer azureSql) => newName;
    }

    /// <summary>
    /// These dependencies are set once in the constructor and shared by both rename steps.
    /// </summary>
    private readonly IModelResource _model;
    private readonly IWarehouseConnectionProvider _warehouseConnectionProvider;
    private readonly ICubeConnectionProvider _cubeConnectionProvider;
    private readonly IWarehouseOnlyModelResourceJudge _warehouseOnlyModelResourceJudge;
    private readonly IConfiguredWarehouseServerFactory _configuredWarehouseServerFactory;
}
