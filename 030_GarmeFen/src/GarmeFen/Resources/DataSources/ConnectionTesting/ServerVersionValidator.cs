/*
 * Fails the connection test when the server reports a version below 10.50.1600; equal or newer
 * versions add no entry.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Olap;
using GarmeFen.Resources.Olap.Connection.Amo;

namespace GarmeFen.Resources.DataSources.ConnectionTesting
{
  [SingleInstance(As = [typeof(ServerVersionValidator)])]
  public class ServerVersionValidator : IConnectionValidationStep
  {
    private readonly IAmoServerDataManager amoServerDataManager;
    public static readonly Version SqlServer2008R2 = new Version("10.50.1600");

    public ServerVersionValidator(IAmoServerDataManager amoServerDataManager)
    {
      this.amoServerDataManager = amoServerDataManager;
    }

    public void TestConnection(IServerConnectionInfo serverConnectionInfo, AnalysisServicesConnectionResult connectionResult)
    {
      // System.Version compares component by component, so 10.50.1600 passes and 10.0.5500 fails.
      // A version with fewer components, such as 10.50, counts as lower than 10.50.1600.
      if (amoServerDataManager.GetServerVersion(serverConnectionInfo) < SqlServer2008R2)
      {
        connectionResult.Add(new AnalysisServicesConnectionStatusDetails(OlapText.ConnectionError, Tier.AnalysisServices)
            {
                Status = Status.Fail, Details = OlapText.SQLServerVersion, Description = OlapText.SQLServerVersionDescription
            });
      }
    }
  }
}
