/*
 * Declares an asynchronous, cancellable refresh of one gateway's status within an organization,
 * resolving to a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Security;
using ObmeDor.Core.DataGateways;

namespace ObmeDor.UI.DataGateways;

public interface IDataGatewayStatusRefresher
{
    Task<bool> RefreshGatewayStatus(IDataGateway dataGateway, OrganizationId organizationId, CancellationToken cancellationToken);
}
