/*
 * Builds a configured cube server from cube server state for an organization.
 */
using GarmeFen.Core.Security;

namespace ObmeDor.UI.ModelServers
{
    public interface IConfiguredCubeServerFactory
    {
        IConfiguredCubeServer Create(ICubeServerState cubeServer, OrganizationId organizationId);
    }
}
