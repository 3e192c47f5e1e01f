using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.Connections
{
    /// <summary>
    /// Implement this to identify what cube you're currenlty connected to, so that we can use it for query validation
    /// </summary>
    public interface ICanProvideACubeConnection
    {
        /// <summary>
        /// Returns the connection that query validation runs against.
        /// </summary>
        ICubeConnectionInfo GetCubeConnection();
    }
}
