/*
 * Builds InitialConnection values (data source id, catalog, cube) from a resource's connection or
 * from the profile default. GetForServerConnection tries a cube connection first, then the
 * resource's server connection if the current user has access to it, and otherwise the default.
 * Default returns an InitialConnection with every property null when the profile has no default
 * cube connection.
 */
using System;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Connections;
using Pelvazo.Query.Connections;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups.SetConnection
{
  public class InitialConnection
  {
    public string DataSourceId { get; set; }

    public string Catalog { get; set; }

    public string Cube { get; set; }
  }

  public class InitialConnectionFactory
  {
    private IProfileOptions _profileOptions;
    private readonly ICubeItemFactory _cubeItemFactory;

    /// <summary>
    /// Only cubeItemFactory is checked for null; options is stored as given.
    /// </summary>
    public InitialConnectionFactory(ICubeItemFactory cubeItemFactory, IProfileOptions options)
    {
      _profileOptions = options;
      _cubeItemFactory = cubeItemFactory ?? throw new ArgumentNullException(nameof(cubeItemFactory));
    }

    public InitialConnection Default
    {
      get
      {
        ICubeConnectionInfo defaultConnection = _profileOptions.DefaultCubeConnectionInfo();
        return defaultConnection != null ? GenerateInitialConnection(defaultConnection.ServerConnectionInfo, defaultConnection.DatabaseName, defaultConnection.CubeName) : new InitialConnection();
      }
    }

    public InitialConnection GetForServerConnection(Pelvazo.Query.Connections.IRequiresAServerConnection resource)
    {
      if (resource is Pelvazo.Query.Connections.IRequiresACubeConnection cubeSetting && cubeSetting.Connection != null)
      {
        // The cube is given as the id that CreateCubeItem produces, not as the connection's cube
        // name.
        var cubeId = _cubeItemFactory.CreateCubeItem(cubeSetting.Connection).CubeId;
        return GenerateInitialConnection(cubeSetting.ServerConnection, cubeSetting.Connection.DatabaseName, cubeId);
      }

      // A null resource, or one whose server the user can't access, falls back to Default.
      if (resource != null && resource.ServerConnection.CurrentUserHasAccess)
      {
        // Leaves Cube null and takes the catalog from the server connection's default catalog.
        return GenerateInitialConnection(resource.ServerConnection, resource.ServerConnection.DefaultCatalog, null);
      }
      return Default;
    }

    private static InitialConnection GenerateInitialConnection(IServerConnectionInfo serverConnectionInfo, string databaseName, string cubeId)
    {
      return new InitialConnection
      {
        DataSourceId = serverConnectionInfo.Id.ToString(),
        Catalog = databaseName,
        Cube = cubeId
      };
    }
  }
}
