/*
 * Gives access to a configured cube server through its Cube property.
 */
namespace ObmeDor.UI.ModelServers
{
    public interface ICubeServerProvider
    {
        IConfiguredCubeServer Cube { get; }
    }
}
