/*
 * Hands out Azure SQL warehouse command executors for one owner and one set of connection details.
 * The constructor only stores its arguments. Each CreateCommandExecutor call passes them to the
 * factory and builds a new access token provider from the server part of the connection info.
 */
using System;
using IAllModelsLimitInfoManager = ObmeDor.Core.Warehouse.IWarehouseStorageLimitEnforcer;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Settings;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Warehouse.AzureSql
{
  internal class AzureSqlWarehouseConnectionProvider : IWarehouseConnectionProvider
  {
    private AzureSqlWarehouseConnectionInfo _connectionInfo;
    private Guid _ownerId;
    private IAllModelsLimitInfoManager _allModelsLimitInfoManager;
    private IAzureSqlWarehouseDefaultSizeCalculator _azureSqlWarehouseDefaultSizeCalculator;
    private AzureSqlWarehouseCommandExecutorFactory _warehouseCommandExecutorFactory;
    private IAccessTokenProviderFactory _accessTokenProviderFactory;

    public AzureSqlWarehouseConnectionProvider(AzureSqlWarehouseConnectionInfo connectionInfo,
      Guid ownerId,
      IAllModelsLimitInfoManager allModelsLimitInfoManager,
      IAzureSqlWarehouseDefaultSizeCalculator azureSqlWarehouseDefaultSizeCalculator,
      AzureSqlWarehouseCommandExecutorFactory warehouseCommandExecutorFactory,
      IAccessTokenProviderFactory accessTokenProviderFactory)
    {
      _connectionInfo = connectionInfo;
      _ownerId = ownerId;
      _allModelsLimitInfoManager = allModelsLimitInfoManager;
      _azureSqlWarehouseDefaultSizeCalculator = azureSqlWarehouseDefaultSizeCalculator;
      _warehouseCommandExecutorFactory = warehouseCommandExecutorFactory;
      _accessTokenProviderFactory = accessTokenProviderFactory;
    }

    public IWarehouseCommandExecutor CreateCommandExecutor()
    {
      // Each call returns a separate executor with its own token provider, and the caller owns and
      // disposes it.
      return _warehouseCommandExecutorFactory.CreateWarehouseCommandExecutor(_connectionInfo, _ownerId, _allModelsLimitInfoManager, _azureSqlWarehouseDefaultSizeCalculator, _accessTokenProviderFactory.CreateAccessTokenProvider(_connectionInfo.DatabaseConnectionInfo.ServerConnectionInfo));
    }
  }
}
