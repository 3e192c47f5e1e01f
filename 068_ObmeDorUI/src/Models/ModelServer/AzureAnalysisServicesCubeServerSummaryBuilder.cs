/*
 * Builds the summary rows for an Azure Analysis Services connection, using the same labels as the
 * on-premises Analysis Services builder. Neither method branches. Each is an iterator that reads
 * the connection info only when enumerated.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using ObmeDor.UI.ModelServers;
using Pelvazo.Web.Core.Localization;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelServer;

public class AzureAnalysisServicesCubeServerSummaryBuilder : IAzureAnalysisServicesCubeServerSummaryBuilder
{
  /// <summary>
  /// Always yields three rows. Unlike the on-premises builder, the user name is shown with no
  /// authentication check, and there is no authentication row.
  /// </summary>
  public IEnumerable<PropertyRowNode> BuildConnectionInfo(AzureAnalysisServicesServerConnectionInfo connectionInfo)
  {
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.Label_Server, new StringNode(connectionInfo.Server));
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.SpecifyCredentials_DomainUserNameLabel, new StringNode(connectionInfo.UserName));
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.SpecifyCredentials_RunQueryAsUser,
      new BooleanNode(connectionInfo.RunQueryAsCurrentUser));
  }

  /// <summary>
  /// Yields cache, timeout and hidden-objects rows. There is no default catalog row, which the
  /// on-premises builder includes.
  /// </summary>
  public IEnumerable<PropertyRowNode> BuildOptions(AzureAnalysisServicesServerConnectionInfo connectionInfo)
  {
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.Label_CacheQuery, new BooleanNode(connectionInfo.CacheQueryResults));
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.Label_Timeout, new ValueNode(connectionInfo.Timeout.ToString(CurrentCultures.Formatting)));
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.Label_HiddenObjects, new BooleanNode(connectionInfo.ShowHiddenObjects));
  }
}
