/*
 * Moves connection settings between model servers and client models: reads a settings model from
 * one resource, and updates a resource's connection details from a settings model.
 */
using ObmeDor.UI.Models.ModelServer;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IModelServerConnectionAdapter {
        ModelServerClientConnectionSettingsModel GetConnectionSettings(ModellerResource<ObmeDor.UI.ModelServers.IModelServer> modelServerResource);
        void UpdateConnectionDetails(IModelServerResource modelServerResource, ModelServerClientConnectionSettingsModel connectionSettingsModel); 
    }
}
