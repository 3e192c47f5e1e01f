/*
 * Declares two methods that return property-row nodes. Connection rows come from a connection-info
 * value, while option rows come from the whole configured warehouse server, so the two calls take
 * different inputs.
 */
using System.Collections.Generic;
using ObmeDor.UI.ModelServers;
using ObmeDor.Warehouse.AzureSql;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelServer
{
    public interface IByoAzureSqlWarehouseServerSummaryBuilder
    {
        IEnumerable<PropertyRowNode> BuildConnectionInfo(IAzureSqlServerConnectionInfo connectionInfo);
        IEnumerable<PropertyRowNode> BuildOptions(IConfiguredByoAzureSqlWarehouseServer warehouseServer);
    }
}
