/*
 * Looks up the current model server through the connection provider and returns its cube's
 * capabilities. When no model server is configured, it throws ModelServerNotFoundException instead
 * of returning a value.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.ModelServers
{
    internal class CubeCompositeKeyCapabilitiesProvider : ICubeCompositeKeyCapabilitiesProvider
    {
        private readonly IModelConnectionProvider _modelConnectionProvider;

        public CubeCompositeKeyCapabilitiesProvider(IModelConnectionProvider modelConnectionProvider)
        {
            _modelConnectionProvider = modelConnectionProvider;
        }

        public ICubeCompositeKeyCapabilities GetCubeCompositeKeyCapabilities()
        {
            if (_modelConnectionProvider.ModelServer == null)
            {
                throw new ModelServerNotFoundException();
            }

            return _modelConnectionProvider.ModelServer.Cube.Capabilities;
        }
    }
}
