/*
 * Covariant contract exposing typed connection info, so an instance with a more specific type fits
 * a more general one.
 */
using ObmeDor.Core.Analytics;

namespace ObmeDor.UI.ModelServers
{
    public interface IHasCubeServerConnectionInfo<out T>
    {
        T ConnectionInfo { get; }
    }
}
