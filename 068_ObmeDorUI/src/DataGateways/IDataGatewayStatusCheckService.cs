/*
 * Declares a synchronous, organization-wide Refresh and an asynchronous, cancellable Refresh whose
 * Maybe gateway id may be empty.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataGateways;

public interface IDataGatewayStatusCheckService
{
    void Refresh(OrganizationId organizationId);
    Task Refresh(Maybe<DataGatewayId> gatewayId, OrganizationId organizationId, CancellationToken cancellationToken);
}
