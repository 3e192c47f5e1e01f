using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.DataSources.ConnectionTesting
{
    /// <summary>
    /// Deploys the server extension; the caller must have connected as the logged-on user first.
    /// </summary>
    public interface IASExtensionDeployer
    {
        /// <summary>
        /// Deploys (or updates) the extension on the connected server.  Server MUST have been connected previously with impersonationType == LoggedOnUser
        /// </summary>
        void Deploy(ISimpleServerConnectionInfo serverConnectionInfo);
    }
}
