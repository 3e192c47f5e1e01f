/*
 * Builds summary rows for a SQL Server warehouse server. It has the same shape as the Azure SQL
 * builder, except that the user name row depends on the authentication method. Both methods are
 * lazy iterators, so the inputs are read only when a caller enumerates the rows.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using ObmeDor.UI.Localization;
using ObmeDor.UI.ModelServers;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelServer;

public class MsSqlServerWarehouseServerSummaryBuilder : IMsSqlServerWarehouseServerSummaryBuilder
{
  /// <summary>
  /// Yields two or three rows. Server and authentication always come first.
  /// </summary>
  public IEnumerable<PropertyRowNode> BuildConnectionInfo(IMsSqlServerServerConnectionInfo connectionInfo)
  {
    yield return new PropertyRowNode(ModelServerText.Server_InputCaption, new StringNode(connectionInfo.Server));
    yield return new PropertyRowNode(ModelServerText.Label_Authentication, new ValueNode(connectionInfo.Authentication.GetLocalized()));
    // Only SQL Server user-and-password and Windows (a given account) sign-ins show a user name; every other method
    // yields just the server and authentication rows.
    if (connectionInfo.Authentication == DatabaseAuthentication.Sql ||
        connectionInfo.Authentication == DatabaseAuthentication.Windows)
    {
      // For example, Sql or Windows authentication gives server, authentication and user name; any
      // other value stops after authentication.
      yield return new PropertyRowNode(ModelServerText.UserName_InputCaption, new StringNode(connectionInfo.UserName));
    }
  }

  /// <summary>
  /// Yields one row holding the bulk copy batch size, formatted with the CurrentCultures.Formatting
  /// culture.
  /// </summary>
  public IEnumerable<PropertyRowNode> BuildOptions(IConfiguredMsSqlServerWarehouseServer warehouseServer)
  {
    string bulkCopyBatchSizeText = warehouseServer.BulkCopyBatchSize.ToString(CurrentCultures.Formatting);
    yield return new PropertyRowNode(ModelServerText.BulkCopyBatchSize, new ValueNode(bulkCopyBatchSizeText));
  }
}
