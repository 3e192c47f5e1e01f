/*
 * Builds gateway views for an organization: an async management model, the gateway list and debug
 * info; Warnings takes no organization.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.Controllers.Helper {
    public interface IDataGatewaysViewModelBuilder {
        Task<GatewayManagementModel> ManagementModel(OrganizationId organizationId);
        IEnumerable<GatewayModel> Gateways(OrganizationId organizationId);
        IEnumerable<string> Warnings();
        IEnumerable<GatewayDebugModel> GatewayDebugInfo(OrganizationId organizationId);
    }
}
