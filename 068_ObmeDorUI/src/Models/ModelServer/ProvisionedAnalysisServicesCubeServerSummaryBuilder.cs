/*
 * Builds summary rows for a provisioned Analysis Services cube server. Unlike the other cube
 * builders, it draws on two sources: the configured server for the connection rows and a separate
 * query options object for the option rows.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using ObmeDor.Ssas.Common;
using ObmeDor.UI.ModelServers;
using Pelvazo.Web.Core.Localization;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelServer;

public class ProvisionedAnalysisServicesCubeServerSummaryBuilder : IProvisionedAnalysisServicesCubeServerSummaryBuilder
{
  public IEnumerable<PropertyRowNode> BuildConnectionInfo(IConfiguredProvisionedAnalysisServicesCubeServer cubeServer)
  {
    // The explicit cast reaches ConnectionInfo through IHasCubeServerConnectionInfo. If the server
    // doesn't implement that interface, enumeration throws InvalidCastException at this row.
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.Label_Server,
      new StringNode(((IHasCubeServerConnectionInfo<IAnalysisServicesServerConnectionInfo>)cubeServer).ConnectionInfo.Server));
    // Run-as-user is read from the server's QueryOptions, not from its connection info.
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.SpecifyCredentials_RunQueryAsUser,
      new BooleanNode(cubeServer.QueryOptions.RunQueryAsCurrentUser));
  }

  /// <summary>
  /// Yields default catalog, timeout and hidden-objects rows; there is no cache-query row. A null
  /// catalog is shown as an empty string.
  /// </summary>
  public IEnumerable<PropertyRowNode> BuildOptions(ProvisionedAnalysisServicesQueryOptions options)
  {
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.Label_DefaultCatalog, new StringNode(options.DefaultCatalog ?? string.Empty));
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.Label_Timeout, new ValueNode(options.Timeout.ToString(CurrentCultures.Formatting)));
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.Label_HiddenObjects, new BooleanNode(options.ShowHiddenObjects));
  }
}
