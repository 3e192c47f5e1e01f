/*
 * Deploys the system server extensions during a connection test and turns every deployment failure
 * into a Warning entry, so deployment problems never appear as Fail entries.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.ASExtensions;
using GarmeFen.Resources.Olap;
using Pelvazo.Exceptions;
using Pelvazo.Text;

namespace GarmeFen.Resources.DataSources.ConnectionTesting
{
  [InstancePerLifetimeScope(As = [typeof(SystemASExtensionsDeployedValidator)])]
  public class SystemASExtensionsDeployedValidator : IConnectionValidationStep
  {
    private readonly IASExtensionDeployer asExtensionDeployer;

    public SystemASExtensionsDeployedValidator(IASExtensionDeployer asExtensionDeployer)
    {
      this.asExtensionDeployer = asExtensionDeployer;
    }

    public void TestConnection(IServerConnectionInfo serverConnectionInfo, AnalysisServicesConnectionResult connectionResult)
    {
      DeployASExtension(serverConnectionInfo, connectionResult);
    }

    private void DeployASExtension(ISimpleServerConnectionInfo serverConnectionInfo, AnalysisServicesConnectionResult connectionResult)
    {
      try
      {
        // Deployment needs only the simpler connection interface, and the IServerConnectionInfo
        // passed in from TestConnection is used as that interface.
        asExtensionDeployer.Deploy(serverConnectionInfo);
      }
      catch (PelvazoExtensionsNotSupportedException ex)
      {
        // An unsupported-extensions error is not logged; its warning names the server and gives
        // the exception's localized message.
        connectionResult.Add(new AnalysisServicesConnectionStatusDetails(OlapText.DeploymentWarning, Tier.AnalysisServices)
        {
          Status = Status.Warning,
          Details = OlapText.DataSourceConnectionFailedSystemExtensionsDeployWithReason.FormatWith(
            serverConnectionInfo.Server, ex.GetLocalizedMessage())
        });
      }
      catch (Exception exception)
      {
        Serilog.Log.Warning(exception, "An error occurred in {TypeName}", GetType().Name);

        // Other exceptions are logged and produce a generic warning that names only the server,
        // which leaves nothing for SafeConnectionValidator to catch.
        connectionResult.Add(new AnalysisServicesConnectionStatusDetails(OlapText.DeploymentWarning, Tier.AnalysisServices)
          { Status = Status.Warning, Details = OlapText.DataSourceConnectionFailedSystemExtensionsDeploy.FormatWith(serverConnectionInfo.Server) });
      }
    }
  }
}
