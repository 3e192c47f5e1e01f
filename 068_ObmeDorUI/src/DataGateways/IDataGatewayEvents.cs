/*
 * Declares two notifications, one on creation and one on deletion, each carrying only the gateway
 * id.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataGateways;

public interface IDataGatewayEvents
{
    void DataGatewayCreated(DataGatewayId gatewayId);
    void DataGatewayDeleted(DataGatewayId gatewayId);
}
