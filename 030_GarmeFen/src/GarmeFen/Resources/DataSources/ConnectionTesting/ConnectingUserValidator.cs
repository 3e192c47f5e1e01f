/*
 * Checks the account used for queries. Outside the cloud, on a machine that is not on a domain, it
 * only adds a warning. Otherwise, when queries run as the current user on an engine other than
 * StorageEngine.PowerPivot, it adds a Pass or Fail entry. The outcome depends on whether that
 * account, while impersonated, sees any server roles.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.DataSources.ConnectionTesting
{
  [SingleInstance(As = [typeof(ConnectingUserValidator)])]
  public class ConnectingUserValidator : IConnectionValidationStep
  {
    private readonly IIsInCloudSetting isInCloud;

    public ConnectingUserValidator(IIsInCloudSetting isInCloud)
    {
      this.isInCloud = isInCloud;
    }

    public void TestConnection(IServerConnectionInfo serverConnectionInfo, AnalysisServicesConnectionResult connectionResult)
    {
      if (!isInCloud.Value && !PrincipalHelper.IsOnDomain())
      {
        connectionResult.Add(new AnalysisServicesConnectionStatusDetails(CubeServerText.Domain, Tier.WebServer)
          { Status = Status.Warning, Details = CubeServerText.NotConnectedToDomain_Detail, Description = CubeServerText.NotConnectedToDomain_Description });
      }
      else
      {
        // No entry is added when queries do not run as the current user, or when the engine is
        // StorageEngine.PowerPivot.
        if (serverConnectionInfo.RunQueryAsCurrentUser && serverConnectionInfo.StorageEngine != StorageEngine.PowerPivot)
        {
          connectionResult.Add(CheckConnectingUserIsASServerAdmin(serverConnectionInfo, serverConnectionInfo.Server));
        }
      }
    }

    private static AnalysisServicesConnectionStatusDetails CheckConnectingUserIsASServerAdmin(IServerConnectionInfo serverConnectionInfo, string server)
    {
      // Impersonation wraps the whole check, so the roles lookup runs as the connecting account
      // rather than as the web server's own identity.
      using (serverConnectionInfo.CreateConnectionImpersonationContext())
      {
        return AccountHasASServerAdmin(server)
          ? new AnalysisServicesConnectionStatusDetails(CubeServerText.ConnectingUser, Tier.AnalysisServices)
          {
            Status = Status.Pass,
            Details = CubeServerText.ConnectingUserIsServerAdministratorDetails,
            Description = CubeServerText.ConnectingUserIsServerAdministratorDescription
          }
          : new AnalysisServicesConnectionStatusDetails(CubeServerText.ConnectingUser, Tier.AnalysisServices)
          {
            Status = Status.Fail,
            Details = CubeServerText.ConnectingUserIsNotServerAdministratorDetails,
            Description = CubeServerText.ConnectingUserIsNotServerAdministratorDescription
          };
      }
    }

    private static bool AccountHasASServerAdmin(string server)
    {
      using (var analysisServicesServer = new global::Microsoft.AnalysisServices.Server())
      {
        try
        {
          // A ten-second timeout stops an unreachable server from stalling the test. Any failure
          // to connect or to read roles is swallowed and returned as false, which becomes a Fail
          // entry.
          analysisServicesServer.Connect($"Data Source={server};timeout=10");

          return analysisServicesServer.Roles.Any();
        }
        catch
        {
        }

        analysisServicesServer.Disconnect();

        return false;
      }
    }
  }

}
