/*
 * Turns an Analysis Services connection's settings into labeled summary rows, split into a
 * connection section and an options section. Both methods are iterators, so the connection info is
 * read only when a caller enumerates the result, and again on each enumeration. Rows come out in
 * the order written.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using ObmeDor.UI.ModelServers;
using Pelvazo.Security;
using Pelvazo.Web.Core.Localization;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelServer;

public class AnalysisServicesCubeServerSummaryBuilder : IAnalysisServicesCubeServerSummaryBuilder
{
  /// <summary>
  /// Yields three rows, or four when the login type is Credentials, in which case the user name row
  /// sits between authentication and run-as-user.
  /// </summary>
  public IEnumerable<PropertyRowNode> BuildConnectionInfo(AnalysisServicesServerConnectionInfo connectionInfo)
  {
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.Label_Server, new StringNode(connectionInfo.Server));
    AnalysisServicesLoginType authentication = connectionInfo.ConnectAsAccount;
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.Label_Authentication, new ValueNode(authentication.GetLocalized()));
    // For example, a Credentials login yields server, authentication, user name and run-as-user;
    // any other login type skips the user name row.
    if (authentication == AnalysisServicesLoginType.Credentials)
    {
      yield return new PropertyRowNode(
        AnalysisServicesConnectionText.SpecifyCredentials_DomainUserNameLabel, new StringNode(connectionInfo.UserName));
    }

    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.SpecifyCredentials_RunQueryAsUser,
      new BooleanNode(connectionInfo.RunQueryAsCurrentUser));
  }

  public IEnumerable<PropertyRowNode> BuildOptions(AnalysisServicesServerConnectionInfo connectionInfo)
  {
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.Label_DefaultCatalog, new StringNode(connectionInfo.DefaultCatalog ?? string.Empty));
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.Label_CacheQuery, new BooleanNode(connectionInfo.CacheQueryResults));
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.Label_Timeout,
      new ValueNode(connectionInfo.Timeout.ToString(CurrentCultures.Formatting)));
    yield return new PropertyRowNode(
      AnalysisServicesConnectionText.Label_HiddenObjects, new BooleanNode(connectionInfo.ShowHiddenObjects));
  }
}
