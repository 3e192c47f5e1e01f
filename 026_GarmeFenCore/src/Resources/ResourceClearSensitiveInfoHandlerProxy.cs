/*
 * Adapts a handler typed for T to the non-generic handler interface. The cast throws
 * InvalidCastException when the resource is not a T.
 */
namespace GarmeFen.Core.Resources
{
    public class ResourceClearSensitiveInfoHandlerProxy<T> : IResourceClearSensitiveInfoHandler where T : Resource
    {
        private readonly IResourceClearSensitiveInfoHandler<T> handler;

        public ResourceClearSensitiveInfoHandlerProxy(IResourceClearSensitiveInfoHandler<T> handler)
        {
            this.handler = handler;
        }

        public void HandleCleanSensitiveInfo(Resource resource)
        {
            handler.HandleCleanSensitiveInfo((T) resource);
        }
    }
}
