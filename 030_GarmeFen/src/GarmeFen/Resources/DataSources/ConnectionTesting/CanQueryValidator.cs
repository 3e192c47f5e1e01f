/*
 * A connection test step that checks whether a cube can actually be queried. It takes the first
 * catalog reported for the server, opens a connection to it without user security, and asks the
 * data manager to confirm that the first cube there can be queried.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Olap.Connection.Amo;
using Pelvazo.Olap;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.DataSources.ConnectionTesting
{
  [SingleInstance(As = [typeof(CanQueryValidator)])]
  public class CanQueryValidator : IConnectionValidationStep
  {
    private readonly IAmoServerDataManager amoServerDataManager;

    public CanQueryValidator(IAmoServerDataManager amoServerDataManager)
    {
      this.amoServerDataManager = amoServerDataManager;
    }

    public void TestConnection(IServerConnectionInfo serverConnectionInfo, AnalysisServicesConnectionResult connectionResult)
    {
      var catalog = amoServerDataManager.GetCatalogs(serverConnectionInfo).FirstOrDefault();
      // If the server reports no catalogs or its storage type is not shown, the step adds nothing;
      // if the catalog has no cube, it also returns without adding anything.
      if (catalog != null && ServerConnectionInfo.ShouldShowServerBasedOnStorageType(serverConnectionInfo))
      {
        var cubeConnectionInfo = new CubeConnectionInfo(new NoUserSecurityServerConnection(serverConnectionInfo), catalog.Name, string.Empty);

        var dataManager = StaticAdomdDataManagerFactory.CreateAdomdDataManager(cubeConnectionInfo);

        var cube = dataManager.GetCubes().FirstOrDefault();

        if (cube != null)
        {
          dataManager.EnsureCanQueryCube(cube.Name);
        }
      }
    }
  }
}
