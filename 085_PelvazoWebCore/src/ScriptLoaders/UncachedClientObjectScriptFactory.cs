/*
 * Registered as one shared instance, it wraps each client object builder in a plain
 * ClientObjectRegistrationScript with no caching.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Scripts;

namespace Pelvazo.Web.Core.ScriptLoaders
{
    [SingleInstance(As = new[] { typeof(IUncachedClientObjectScriptFactory) })]
    public class UncachedClientObjectScriptFactory : IUncachedClientObjectScriptFactory
    {
        public IScript CreateScript(IClientObjectBuilder clientObjectBuilder) =>
            new ClientObjectRegistrationScript(clientObjectBuilder);
    }
}
