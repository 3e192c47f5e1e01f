using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.Connections
{
    /// <summary>
    ///     Default message builder for creating market for invalid connections.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDefaultInvalidConnectionMessageBuilder) })]
    public class DefaultInvalidConnectionMessageBuilder : IDefaultInvalidConnectionMessageBuilder
    {
        /// <summary>
        ///     Raises the invalid connection message.
        /// </summary>
        /// <returns>System.String.</returns>
        public string InvalidConnectionMessage(IServerConnectionInfo serverConnectionInfo) => ResourceText.Message_DataSourceUnavailable;

        /// <summary>
        ///     Raises the invalid connection message.
        /// </summary>
        /// <returns>System.String.</returns>
        public string InvalidConnectionMessage(ICubeConnectionInfo cubeConnectionInfo) => ResourceText.Message_DataSourceUnavailable;
    }
}
