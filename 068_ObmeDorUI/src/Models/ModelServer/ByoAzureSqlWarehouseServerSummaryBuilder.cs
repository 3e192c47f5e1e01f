/*
 * Builds summary rows for a bring-your-own Azure SQL warehouse server. The connection part comes
 * from the connection info, and the options part comes from the configured server.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using ObmeDor.UI.Localization;
using ObmeDor.UI.ModelServers;
using ObmeDor.Warehouse.AzureSql;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelServer;

public class ByoAzureSqlWarehouseServerSummaryBuilder : IByoAzureSqlWarehouseServerSummaryBuilder
{
  /// <summary>
  /// Always yields three rows; the user name row is shown whatever the authentication method is.
  /// </summary>
  public IEnumerable<PropertyRowNode> BuildConnectionInfo(IAzureSqlServerConnectionInfo connectionInfo)
  {
    yield return new PropertyRowNode(ModelServerText.Server_InputCaption, new StringNode(connectionInfo.Server));
    yield return new PropertyRowNode(ModelServerText.Label_Authentication, new ValueNode(connectionInfo.Authentication.GetLocalized()));
    yield return new PropertyRowNode(ModelServerText.UserName_InputCaption, new StringNode(connectionInfo.UserName));
  }

  /// <summary>
  /// Yields a single row. The batch size is formatted with the CurrentCultures.Formatting culture
  /// when the iterator is first enumerated.
  /// </summary>
  public IEnumerable<PropertyRowNode> BuildOptions(IConfiguredByoAzureSqlWarehouseServer warehouseServer)
  {
    string bulkCopyBatchSizeText = warehouseServer.BulkCopyBatchSize.ToString(CurrentCultures.Formatting);
    yield return new PropertyRowNode(ModelServerText.BulkCopyBatchSize, new ValueNode(bulkCopyBatchSizeText));
  }
}
