/*
 * Declares two methods that return property-row nodes. Connection rows come from an MS SQL Server
 * connection-info value, while option rows come from the configured warehouse server, so the
 * inputs differ.
 */
using System.Collections.Generic;
using ObmeDor.UI.ModelServers;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelServer
{
    public interface IMsSqlServerWarehouseServerSummaryBuilder
    {
        IEnumerable<PropertyRowNode> BuildConnectionInfo(IMsSqlServerServerConnectionInfo connectionInfo);
        IEnumerable<PropertyRowNode> BuildOptions(IConfiguredMsSqlServerWarehouseServer warehouseServer);
    }
}
