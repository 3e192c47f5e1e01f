/*
 * Defines the resource holding a model server's cube and warehouse state, and the copier that
 * keeps credentials when such a resource is restored. New resources get a default SQL Server
 * warehouse and, depending on licensing, either an Analysis Services cube or a null cube. On
 * restore, each cube or warehouse variant that carries credentials takes the username and password
 * from the current resource when the current one is the same variant. Other variants are left as
 * restored.
 */
using ObmeDor.UI.Resources.TypeInfo;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.ModelServers;
using Pelvazo.Attributes;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.Warehouse.MsSqlServer;
using GarmeFen.Licensing;
using GarmeFen.Core.Settings.New;
namespace ObmeDor.UI.Resources;

[Serializable]
[ResourceTypeInfo(typeof(MicrosoftModelServerResourceTypeInfo))]
public class MicrosoftModelServerResource : ModellerResource<IModelServer>, IModelServerResource
{
  /// <summary>
  /// Runs the base defaults first, then replaces Data with a freshly built server state.
  /// </summary>
  public override void ApplyDefaults(IOrganizationScopedProfile userProfile, object? args)
  {
    base.ApplyDefaults(userProfile, args);
    Data = CreateNewModelServer();
  }

  protected override object CreateNewExtendedResourceProperties() => new MicrosoftModelServerResourceProperties();

  private static IModelServer CreateNewModelServer()
  {
    var sqlServerConfig = MsSqlServerServerConnectionInfo.Default;

    // A cube licence selects Analysis Services with the system default query timeout; without it
    // the cube is a NullCubeServerState.
    ICubeServerState cubeServerState = new LicensedForCubeJudge(LicensedFeaturesProvider.Instance).IsLicensedForCube()
      ? new AnalysisServicesCubeServerState(StaticSettingFactory.GetSystemSetting<DefaultQueryTimeoutSeconds>())
      : new NullCubeServerState();

    var warehouseServerState = new MsSqlServerWarehouseServerState(sqlServerConfig, 200_000);

    return new ModelServerState(cubeServerState, warehouseServerState);
  }

  protected override IJsonDataSerializer<IModelServer> JsonDataSerializer => MicrosoftModelServerJsonDataSerializer.Instance;

  IModelServer IModelServerResource.Data => Data;
}

[ImplementationFor(typeof(MicrosoftModelServerResource))]
public class ModelServerNonRestoredDataCopier : TypedNonRestoredResourceDataCopier<MicrosoftModelServerResource>
{
  /// <summary>
  /// Branches follow the variant of the restored data. The current data is cast with as, so when
  /// the current cube or warehouse does not implement the matching interface the cast yields null
  /// and nothing is copied for it.
  /// </summary>
  protected override Task CopyNonRestoredData(MicrosoftModelServerResource current, MicrosoftModelServerResource restored, CancellationToken cancellationToken)
  {
    restored.Data.Cube.Switch(
      analysisServices =>
      {
        UpdateCubeCredentials(analysisServices, current.Data.Cube as IAnalysisServicesCubeServerState);
      },
      _ =>
      {
        // provisioned analysis services has no credentials.
      },
      azureCubeServer =>
      {
        UpdateCubeCredentials(azureCubeServer, current.Data.Cube as IAzureAnalysisServicesCubeServerState);
      },
      _ =>
      {
        // null cube has no credentials.
      });

    restored.Data.Warehouse.Switch(
      sql =>
      {
        CopyWarehouseCredentials(sql, current.Data.Warehouse as IMsSqlServerWarehouseServerState);
      },
      _ =>
      {
        // provisioned azure sql has no credentials.
      },
      _ =>
      {
        // Provisioned ms sql has no credentials
      },
      azureSql =>
      {
        CopyWarehouseCredentials(azureSql, current.Data.Warehouse as IByoAzureSqlWarehouseServerState);
      });

    return Task.CompletedTask;
  }

  /// <summary>
  /// Cube credentials are set on the existing connection info in place.
  /// </summary>
  private static void UpdateCubeCredentials(IAnalysisServicesCubeServerState analysisServices, IAnalysisServicesCubeServerState? oldSetting)
  {
    if (oldSetting != null)
    {
      analysisServices.ConnectionInfo.UserName = oldSetting.ConnectionInfo.UserName;
      analysisServices.ConnectionInfo.Password = oldSetting.ConnectionInfo.Password;
    }
  }

  private static void UpdateCubeCredentials(IAzureAnalysisServicesCubeServerState azureCubeServer, IAzureAnalysisServicesCubeServerState? oldSetting)
  {
    if (oldSetting != null)
    {
      azureCubeServer.ConnectionInfo.UserName = oldSetting.ConnectionInfo.UserName;
      azureCubeServer.ConnectionInfo.Password = oldSetting.ConnectionInfo.Password;
    }
  }

  /// <summary>
  /// Warehouse connection info is replaced by a with-copy carrying the current username and
  /// password; the other connection fields stay as restored.
  /// </summary>
  private static void CopyWarehouseCredentials(IMsSqlServerWarehouseServerState sql, IMsSqlServerWarehouseServerState? fromSetting)
  {
    if (fromSetting != null)
    {
      sql.ConnectionInfo = sql.ConnectionInfo with
      {
        UserName = fromSetting.ConnectionInfo.UserName,
        Password = fromSetting.ConnectionInfo.Password
      };
    }
  }

  private static void CopyWarehouseCredentials(IByoAzureSqlWarehouseServerState azureSql, IByoAzureSqlWarehouseServerState? fromSetting)
  {
    if (fromSetting != null)
    {
      azureSql.ConnectionInfo = azureSql.ConnectionInfo with
      {
        UserName = fromSetting.ConnectionInfo.UserName,
        Password = fromSetting.ConnectionInfo.Password
      };
    }
  }
}
