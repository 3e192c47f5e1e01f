/*
 * Clears sensitive information from a resource by using the handler that is keyed by the
 * resource's exact runtime type. If no handler matches, it falls back to a handler that does
 * nothing.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Core.Resources
{
    [SingleInstance(As = new[] { typeof(ISensitiveInfoCleaner) })]
    public class SensitiveInfoCleaner : ISensitiveInfoCleaner
    {
        private readonly IIndex<System.Type, IResourceClearSensitiveInfoHandler> handlers;

        public SensitiveInfoCleaner(IIndex<System.Type, IResourceClearSensitiveInfoHandler> index)
        {
            handlers = index;
        }

        public void Clean(Resource resource)
        {
            GetHandler(resource.GetType()).HandleCleanSensitiveInfo(resource);
        }

        private IResourceClearSensitiveInfoHandler GetHandler(System.Type type)
        {
            IResourceClearSensitiveInfoHandler handler;
            // The lookup uses the exact type, so a subclass without its own registration gets the
            // no-op handler, not its base class's handler.
            if (handlers.TryGetValue(type, out handler))
            {
                return handler;
            }
            return new NullResourceClearSensitiveInfoHandler();
        }

        // Used when no handler matches, so Clean never fails for lack of a registration.
        private class NullResourceClearSensitiveInfoHandler : IResourceClearSensitiveInfoHandler
        {
            public void HandleCleanSensitiveInfo(Resource resource)
            {
            }
        }
    }
}
