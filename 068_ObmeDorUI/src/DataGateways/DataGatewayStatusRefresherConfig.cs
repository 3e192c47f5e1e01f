/*
 * Carries a data gateway together with an organization id as one value.
 */
using ObmeDor.Core.DataGateways;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.DataGateways
{
    public record DataGatewayStatusRefresherConfig(IDataGateway DataGateway, OrganizationId OrganizationId); 
}
