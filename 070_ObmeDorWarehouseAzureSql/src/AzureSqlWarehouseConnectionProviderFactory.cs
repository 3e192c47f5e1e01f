/*
 * Creates one warehouse connection provider per owner and connection info. The factory is
 * registered as a single instance under IAzureSqlWarehouseConnectionProviderFactory and holds only
 * shared collaborators. Each Create call passes these, the connection info and the owner's Id into
 * a new AzureSqlWarehouseConnectionProvider. Only the owner's Id is read, so nothing else about
 * the owner reaches the provider.
 */
namespace ObmeDor.Warehouse.AzureSql;

using Autofac.AttributeExtensions;
using IAllModelsLimitInfoManager = ObmeDor.Core.Warehouse.IWarehouseStorageLimitEnforcer;
using GarmeFen.Core.Licensing;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;

/// <summary>
/// Factory that creates an <see cref="AzureSqlWarehouseConnectionProvider"/>
/// </summary>
[SingleInstance(As = new[] { typeof(IAzureSqlWarehouseConnectionProviderFactory) })]
internal class AzureSqlWarehouseConnectionProviderFactory : IAzureSqlWarehouseConnectionProviderFactory
{
    private readonly IAzureSqlWarehouseDefaultSizeCalculator azureSqlWarehouseDefaultSizeCalculator;
    private readonly IAllModelsLimitInfoManager allModelsLimitInfoManager;
    // Handed unchanged to every provider, so all providers share the same single factory instance.
    private readonly AzureSqlWarehouseCommandExecutorFactory commandExecutorFactory;
    // Given to the provider as a factory rather than as a token provider, so no access token
    // provider is created here.
    private readonly IAccessTokenProviderFactory accessTokenProviderFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="AzureSqlWarehouseConnectionProviderFactory"/> class.
    /// </summary>
    public AzureSqlWarehouseConnectionProviderFactory(
        IAzureSqlWarehouseDefaultSizeCalculator azureSqlWarehouseDefaultSizeCalculator,
        IAllModelsLimitInfoManager allModelsLimitInfoManager,
        AzureSqlWarehouseCommandExecutorFactory commandExecutorFactory,
        IAccessTokenProviderFactory accessTokenProviderFactory)
    {
        this.azureSqlWarehouseDefaultSizeCalculator = azureSqlWarehouseDefaultSizeCalculator;
        this.allModelsLimitInfoManager = allModelsLimitInfoManager;
        this.commandExecutorFactory = commandExecutorFactory;
        this.accessTokenProviderFactory = accessTokenProviderFactory;
    }

    /// <summary>
    /// Creates an <see cref="AzureSqlWarehouseConnectionProvider"/>
    /// </summary>
    /// <param name="owner">Owner of a warehouse</param>
    /// <param name="warehouseConnectionInfo">The connection info required to connect to a warehouse.</param>
    /// <returns>The created <see cref="AzureSqlWarehouseConnectionProvider"/></returns>
    public IWarehouseConnectionProvider Create(IReadOnlyDatabaseOwner owner, AzureSqlWarehouseConnectionInfo warehouseConnectionInfo)
        => new AzureSqlWarehouseConnectionProvider(
            warehouseConnectionInfo,
            owner.Id,
            allModelsLimitInfoManager,
            azureSqlWarehouseDefaultSizeCalculator,
            commandExecutorFactory,
            accessTokenProviderFactory);
}
