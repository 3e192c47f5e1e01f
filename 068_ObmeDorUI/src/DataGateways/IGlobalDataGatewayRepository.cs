/*
 * Declares cancellable read and update of data gateways with no OrganizationId parameter, unlike
 * IDataGatewayRepository; it offers no create or delete.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataGateways;

public interface IGlobalDataGatewayRepository
{
    IDataGateway Get(DataGatewayId gatewayId, CancellationToken cancellationToken);
    IReadOnlyCollection<IDataGateway> All(CancellationToken cancellationToken);
    void Update(IDataGateway gateway, CancellationToken cancellationToken);
}
