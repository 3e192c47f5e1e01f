using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.Connections
{
    /// <summary>
    ///     Default implementation for building logical connection keys
    /// </summary>
    [SingleInstance(As = new[] { typeof(ILogicalConnectionKeyFactory) })]
    public class LogicalConnectionKeyFactory : ILogicalConnectionKeyFactory
    {
        // The injected factory decides whether the key holds a configured or a native cube item.
        private readonly ICubeItemFactory cubeItemFactory;

        public LogicalConnectionKeyFactory(ICubeItemFactory cubeItemFactory)
        {
            this.cubeItemFactory = cubeItemFactory;
        }

        /// <summary>
        ///     Creates the specified connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>LogicalConnectionKey.</returns>
        public LogicalConnectionKey Create(ICubeConnectionInfo connection) =>
            new LogicalConnectionKey(connection.DatabaseName, connection.DatabaseCaption, cubeItemFactory.CreateCubeItem(connection));

        /// <summary>
        ///     Creates the specified connection key.
        /// </summary>
        /// <param name="connectionKey">The connection key.</param>
        /// <returns>LogicalConnectionKey.</returns>
        public LogicalConnectionKey Create(ConnectionKey connectionKey) =>
            new LogicalConnectionKey(connectionKey.DatabaseName, connectionKey.DatabaseCaption, cubeItemFactory.CreateCubeItem(connectionKey));
    }
}
