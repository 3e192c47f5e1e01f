/*
 * Resolves the configured cube server from whatever model server the provider currently holds, and
 * throws ModelServerNotFoundException when it holds none. The lookup runs again on each read of
 * Cube.
 */
using Pelvazo.Collections;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.ModelServers
{
#pragma warning disable 618
    internal class ModelCubeServerProvider : ICubeServerProvider
    {
        public ModelCubeServerProvider(IModelServerProvider modelServerProvider)
        {
            _modelServerProvider = modelServerProvider;
        }

        public IConfiguredCubeServer Cube => _modelServerProvider.ModelServer
            .Select(m => m.Cube)
            .Or(() => throw new ModelServerNotFoundException());

        private IModelServerProvider _modelServerProvider;
    }
#pragma warning restore 618
}
