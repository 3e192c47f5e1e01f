/*
 * Looks up Analysis Services connection info for a provisioned server by OrganizationId.
 */
using GarmeFen.Core.Security;
using ObmeDor.Ssas.Common;

namespace ObmeDor.UI.ModelServers
{
    public interface IProvisionedAnalysisServicesConnectionInfoProvider
    {
        IAnalysisServicesServerConnectionInfo GetConnectionInfo(OrganizationId organizationId);
    }
}
