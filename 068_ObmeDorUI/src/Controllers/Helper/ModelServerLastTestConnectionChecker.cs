/*
 * Decides whether a model server needs its connection tested, which it does exactly when its
 * stored connection status is not fresh.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.ModelServers;

namespace ObmeDor.UI.Controllers.Helper
{
    [SingleInstance(As = new[] { typeof(IModelServerLastTestConnectionChecker) })]
    public class ModelServerLastTestConnectionChecker : IModelServerLastTestConnectionChecker
    {
        public bool NeedsTestConnection(ILegacyModelServer modelServer)
        {
            return !modelServer.IsConnectionStatusFresh;
        }
    }
}
