/*
 * Callback for a remote configuration change; the interface carries RegisterAllImplementations.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Helpers
{
    [RegisterAllImplementations]
    public interface IRemoteConfigChangedHandler
    {
        void OnNext();
    }
}
