using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources.SerializationModels;
using GarmeFen.Resources.Olap;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// Converts an item's cube connection to its stored form and back, and gives the cube
    /// definition stored items are read against. The server is stored as a reference to the
    /// resource that serves it (an OLAP data source or a model server); reading it back asks each
    /// registered server connection provider for that resource. A single instance (AnalysisConverter's), so
    /// configured cubes are looked up through CubeConnectionInfoFactory.CreateStatically (the current user's
    /// resource service) rather than an injected per-user factory.
    /// </summary>
    [SingleInstance]
    public class CubeConnectionConverter
    {
        private readonly IEnumerable<IInsecureServerConnectionInfoProvider> serverConnectionInfoProviders;

        public CubeConnectionConverter(IEnumerable<IInsecureServerConnectionInfoProvider> serverConnectionInfoProviders)
        {
            this.serverConnectionInfoProviders = serverConnectionInfoProviders;
        }

        /// <summary>
        /// Null for no connection. A configured cube is stored by its id (CubeId), as the factory
        /// reads it back.
        /// </summary>
        public static CubeConnection? ToSerializedConnection(ICubeConnectionInfo? connection)
        {
            if (connection == null)
                return null;
            var server = connection.ServerConnectionInfo;
            return new CubeConnection
            {
                ModelServer = ServerConnectionInfo.IsNullOrInvalid(server) ? null : new ResourceReference { ResourceId = server.Id, Name = server.Caption?.DefaultCultureValue ?? string.Empty },
                Database = connection.DatabaseName ?? string.Empty,
                DatabaseCaption = connection.DatabaseCaption ?? string.Empty,
                Cube = connection.CubeId() ?? string.Empty,
                CubeCaption = connection.CubeCaption?.DefaultCultureValue ?? string.Empty
            };
        }

        /// <summary>
        /// Null for no stored connection. A server no provider knows (deleted, or not visible)
        /// gives ServerConnectionInfo.Null, so the item still loads with its database and cube.
        /// </summary>
        public ICubeConnectionInfo? ToDomainConnection(CubeConnection? serialized)
        {
            if (serialized == null)
                return null;
            var server = serialized.ModelServer is { } modelServer
                ? serverConnectionInfoProviders.Select(p => p.GetServerConnectionInfo(modelServer.ResourceId)).FirstOrDefault(s => !ServerConnectionInfo.IsNullOrInvalid(s)) ?? ServerConnectionInfo.Null
                : ServerConnectionInfo.Null;
            var connection = CubeConnectionInfoFactory.CreateStatically(server, serialized.Database, serialized.Cube);
            connection.DatabaseCaption = serialized.DatabaseCaption.NullIfEmpty();
            if (serialized.CubeCaption.IsNotEmpty())
                connection.CubeCaption = new LocalizableCubeString(serialized.CubeCaption);
            return connection;
        }

        /// <summary>
        /// The connection's cube definition when it can be queried, else an empty one; either way
        /// wrapped so lookups of objects it lacks still give the stored names.
        /// </summary>
        public DeserializationCubeDef GetCubeDefinition(ICubeConnectionInfo? connection) =>
            new DeserializationCubeDef(connection != null && connection.CanQuery() ? connection.GetCubeDef() : new NullCubeDefinition(connection));
    }
}
