/*
 * Base for resources that run against a single OLAP cube connection. The resource holds at most
 * one ICubeConnectionInfo, exposes it as the only entry of its connection lists, and derives its
 * server connection from it. Checks and resets of the connection go to an
 * IResourceConnectionManager, scoped to the resource's organization (or the current one) and to
 * RequiresNativeCube. For XML, the interface-typed connection is skipped and written through the
 * SerializedConnection wrapper instead, which search metadata also uses. On export, the server
 * part of the connection is stripped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.Query.Connections;
using Pelvazo.Serialization;

namespace Pelvazo.Query
{
    [Serializable]
    public abstract class OlapResource : Resource, IRequiresACubeConnection, IRequiresAServerConnection, IHasCubeConnections, INotifyOnExport
    {
        private ICubeConnectionInfo _connection;

        [XmlIgnore]
        public virtual ICubeConnectionInfo Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        /// <summary>
        /// Its value is passed to every connection manager call below.
        /// </summary>
        public virtual bool RequiresNativeCube
        {
            get { return false; }
        }

        [XmlIgnore]
        public IServerConnectionInfo ServerConnection
        {
            // Falls back to ServerConnectionInfo.Null instead of returning null when there is no
            // connection or its server info fails IsNullOrInvalid, so callers always get an
            // object.
            get
            {
                if (_connection != null && !ServerConnectionInfo.IsNullOrInvalid(_connection.ServerConnectionInfo))
                    return _connection.ServerConnectionInfo;

                return ServerConnectionInfo.Null;
            }

            // Writes into the current connection object, so a connection must be assigned before
            // this is set.
            [param: AllowNull]
            set { _connection.ServerConnectionInfo = value; }
        }

        public bool TryResetConnection(IResourceConnectionManager connectionManager)
        {
            var defaultConnection = connectionManager.DefaultCubeConnection(OrganizationOrDefault.Id, Connection, RequiresNativeCube);
            // When the manager has no default, Connection is left unchanged and false is returned.
            if (defaultConnection == null) return false;

            Connection = defaultConnection;

            return true;
        }

        public bool IsOnlyOneConnectionAvailable(IResourceConnectionManager connectionManager)
        {
            return connectionManager.IsOnlyOneCubeConnectionAvailable(OrganizationOrDefault.Id, RequiresNativeCube);
        }

        public bool IsConnectionValid(IResourceConnectionManager connectionManager)
        {
            return connectionManager.IsCubeConnectionValid(OrganizationOrDefault.Id, Connection, RequiresNativeCube);
        }

        private Organization OrganizationOrDefault
        {
            get { return Organization ?? Organization.Current; }
        }

        #region Serialization and metadata

        public SerializableUnknownType<ICubeConnectionInfo> SerializedConnection
        {
            // Needed because Connection is excluded from XML. Setting it replaces the backing
            // field directly and does not go through the virtual Connection setter.
            [ForXmlSerializationOnly]
            get { return new SerializableUnknownType<ICubeConnectionInfo>(_connection); }
            [ForXmlSerializationOnly]
            set { _connection = value.Value; }
        }

        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
        {
            // A connection that references other resources adds those references after the base
            // list. Any other connection leaves the base list as it is.
            var connectionAsRefResource = Connection as IReferencesResources;
            if (connectionAsRefResource == null)
                return base.GetRequiredResourceReferences();

            var refs = base.GetRequiredResourceReferences()
                .Concat(connectionAsRefResource.GetResourceReferences())
                .ToArray();

            return refs;
        }

        public override XElement GenerateSearchMetadata()
        {
            var metaData = base.GenerateSearchMetadata();

            return metaData.AddSerializedNode(
                SerializedConnection.Value, ResourceXml.ResourceSerializerNamespaces, "Connection");
        }

        #endregion

        #region IHasCubeConnections Members

        public IEnumerable<ICubeConnectionInfo> Connections
        {
            get
            {
                // Yields nothing when there is no connection, and otherwise exactly one item.
                if (Connection != null)
                    yield return Connection;
            }
        }

        public IEnumerable<ICubeConnectionInfo> AccessibleConnections
        {
            get { return Connections; }
        }

        #endregion

        public virtual void OnExport()
        {
            if (Connection != null)
            {
                // Captions are refreshed while the connection still has its server info. The
                // server info is then set to null on the connection instance this resource holds.
                RequiresACubeConnection.UpdateConnectionCaptions(this);
                Connection.ServerConnectionInfo = null;
            }
        }
    }
}
