/*
 * Records in the result which Windows account the connection runs as, by reading the current
 * identity inside the connection's impersonation context.
 */
using System.Security.Principal;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.DataSources.ConnectionTesting
{
  [SingleInstance(As = [typeof(ConnectingUserNameValidator)])]
  public class ConnectingUserNameValidator : IConnectionValidationStep
  {
    public void TestConnection(IServerConnectionInfo serverConnectionInfo, AnalysisServicesConnectionResult connectionResult)
    {
      connectionResult.ConnectedAs = GetConnectingUserName(serverConnectionInfo);
    }

    private static string GetConnectingUserName(IServerConnectionInfo serverConnectionInfo)
    {
      try
      {
        using (serverConnectionInfo.CreateConnectionImpersonationContext())
        {
          return global::System.Security.Principal.WindowsIdentity.GetCurrent().Name;
        }
      }
      catch (OlapException exception)
      {
        Serilog.Log.Warning(exception, "An error occurred in {TypeName}", nameof(ConnectingUserNameValidator));

        // An OlapException raised while impersonating is logged, and its message is stored as
        // ConnectedAs so the test can go on. Any other exception propagates to the caller.
        return exception.Message;
      }
    }
  }
}
