/*
 * Base for events that work against one cube connection. The single Connection is the source for
 * the connection list, the server connection and the CanEvaluate check. Resetting the connection
 * and checking its validity are handed to a connection manager, scoped to the event's organization
 * id. Connection is left out of XML, so XML serialization goes through the SerializedConnection
 * wrapper instead.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query.Connections;
using Pelvazo.Serialization;

namespace GarmeFen.Resources.Events
{
	/// <summary>
	/// Base class for events operating on an OLAP context.
	/// </summary>
	public abstract class OlapEvent : PelvazoEvent, IRequiresACubeConnection, IRequiresAServerConnection, IHasCubeConnections
	{
		public override bool CanEvaluate => Connection.IsValid;

		/// <summary>
		/// CubeConnection to use
		/// </summary>
		[XmlIgnore]
		public ICubeConnectionInfo Connection { get; set; }

		public virtual bool RequiresNativeCube => false;

		public IEnumerable<ICubeConnectionInfo> Connections => Connection.Maybe();

		public IEnumerable<ICubeConnectionInfo> AccessibleConnections => Connections;

		[XmlIgnore]
		public IServerConnectionInfo ServerConnection { get => Connection != null ? Connection.ServerConnectionInfo : ServerConnectionInfo.Null; set => Connection.ServerConnectionInfo = value; }

		public bool TryResetConnection(IResourceConnectionManager connectionManager)
		{
			// If the manager returns null, this returns false and the current Connection stays
			// unchanged.
			var newConnection = connectionManager.DefaultCubeConnection(Organization.Id, Connection, true);
			if(newConnection == null)
				return false;
			// The replacement is saved as the default before it becomes this event's connection.
			newConnection.SaveDefault();
			Connection = newConnection;

			return true;
		}
		public bool IsOnlyOneConnectionAvailable(IResourceConnectionManager connectionManager)
		{
			return connectionManager.IsOnlyOneCubeConnectionAvailable(Organization.Id, true);
		}
		public bool IsConnectionValid(IResourceConnectionManager connectionManager)
		{
			return connectionManager.IsCubeConnectionValid(Organization.Id, Connection, true);
		}

		public void OnExport()
		{
			this.UpdateConnectionCaptions();
		}

		/// <summary>
		/// Wraps Connection for XML serialization. A null wrapper on read-back leaves Connection
		/// null.
		/// </summary>
		public SerializableUnknownType<ICubeConnectionInfo> SerializedConnection { [ForXmlSerializationOnly] get => new SerializableUnknownType<ICubeConnectionInfo>(Connection); [ForXmlSerializationOnly] set => Connection = value?.Value; }
	}
}
