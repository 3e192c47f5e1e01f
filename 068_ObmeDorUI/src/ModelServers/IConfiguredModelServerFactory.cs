/*
 * Builds a configured model server either from a modeller resource or from server state plus an
 * organization id.
 */
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.ModelServers
{
    public interface IConfiguredModelServerFactory
    {
        IConfiguredModelServer Create(ModellerResource<IModelServer> modelServer);
        
        IConfiguredModelServer Create(IModelServerState modelServerData, OrganizationId organizationId);
    }
}
