/*
 * Declares read and update of gateways with neither an organization parameter nor a cancellation
 * token.
 */
using System.Collections.Generic;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataGateways;

public interface ISqlGlobalDataGatewayRepository
{
    IDataGateway Get(DataGatewayId gatewayId);
    IReadOnlyCollection<IDataGateway> All();
    void Update(IDataGateway gateway);
}
