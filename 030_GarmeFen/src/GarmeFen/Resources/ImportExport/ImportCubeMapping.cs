/*
 * Tracks how one connection from an imported package is redirected to a target cube. It starts
 * with the mapped key equal to the original one. Map builds a cube connection for the chosen
 * server, database and cube, rewires the associated resources from the current query key to it,
 * and resets the server set; only after that does it replace MappedConnectionKey, so resources are
 * remapped from the old key. MappedConnection is derived from the mapped key and the single usable
 * server info, and server infos reach XML only through SerializedServerConnectionInfos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.CubeConfiguration;
using GarmeFen.Resources.Connections;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Olap;
using Pelvazo.Collections;
using Pelvazo.Olap;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.ImportExport
{
	[Serializable]
	public class ImportCubeMapping : ICubeMapping
	{
		private SerializableUnknownTypeList<IResourceReference> _associatedResources =
			new SerializableUnknownTypeList<IResourceReference>();

		[ForXmlSerializationOnly]
		public ImportCubeMapping()
		{
			UniqueId = Guid.NewGuid();
			// Server infos are kept distinct by Id, so two infos with the same Id count as one.
			ServerConnectionInfos = new HashSet<IServerConnectionInfo>(
				new LambdaComparer<IServerConnectionInfo>((i1, i2) => i1.Id == i2.Id, i => i.Id.GetHashCode()));
		}

		public ImportCubeMapping(LogicalConnectionKey originalConnectionKey)
			: this()
		{
			OriginalConnectionKey = originalConnectionKey;
			MappedConnectionKey = originalConnectionKey;
		}

		public LogicalConnectionKey OriginalConnectionKey { get; set; }

		[XmlIgnore]
		public Guid UniqueId { get; private set; }

		public LogicalConnectionKey MappedConnectionKey { get; set; }

		public string DataSourceName { get; set; }

		[XmlIgnore]
		public HashSet<IServerConnectionInfo> ServerConnectionInfos { get; }

		[XmlIgnore]
		public ICubeConnectionInfo MappedConnection
		{
			get
			{
				// For example, infos {A, B} where ServerConnectionInfo.IsNull rejects B yield A as
				// the server, while two accepted infos, or none, yield null.
				var hasSingleServer =
					ServerConnectionInfos
						.Where(info => !ServerConnectionInfo.IsNull(info))
						.IsSingular();

				if (!hasSingleServer)
				{
					return null;
				}

				return MappedConnectionKey.CreateCubeConnection(ServerConnectionInfos.Single(info => !ServerConnectionInfo.IsNull(info)));
			}
		}

		[ScriptIgnore]
		[JsonIgnore]
		public SerializableUnknownTypeList<IResourceReference> AssociatedResources
		{
			get { return _associatedResources; }
			[ForXmlSerializationOnly] set { _associatedResources = value; }
		}

		public bool RequiresNativeCube
		{
			get { return AssociatedConfiguredCubes.Any(); }
		}

		private IEnumerable<IResourceReference> AssociatedConfiguredCubes
		{
			get
			{
				return AssociatedResources.Where(rref => rref.ResourceTypeName == ConfiguredCube.ConfiguredCubeTypeName);
			}
		}

		public SerializableUnknownTypeList<IServerConnectionInfo> SerializedServerConnectionInfos
		{
			[ForXmlSerializationOnly]
			get { return new SerializableUnknownTypeList<IServerConnectionInfo>(ServerConnectionInfos); }
			[ForXmlSerializationOnly]
			set { ServerConnectionInfos.AddRange(value ?? new List<IServerConnectionInfo>()); }
		}

		public LogicalConnectionKey CurrentConnectionKey
		{
			get { return MappedConnectionKey ?? OriginalConnectionKey; }
		}

		public void Map(IServerConnectionInfo serverConnectionInfo, string databaseName, string cubeId,
			ILogicalConnectionKeyFactory logicalConnectionKeyFactory)
		{
			// CurrentConnectionKey is read here, before MappedConnectionKey is reassigned below,
			// so resources are remapped from the previous key.
			var cubeConnectionInfo = CreateConnectionForMapping(databaseName, cubeId, CurrentConnectionKey.QueryConnectionKey,
				serverConnectionInfo);
			Map(cubeConnectionInfo);

			MappedConnectionKey = logicalConnectionKeyFactory.Create(cubeConnectionInfo);
		}

		private CubeConnectionInfo CreateConnectionForMapping(string databaseName, string cubeId,
			Pelvazo.Query.ConnectionKey oldConnectionKey, IServerConnectionInfo serverConnectionInfo)
		{
			var connectionInfo =
				(CubeConnectionInfo)CubeConnectionInfoFactory.CreateStatically(serverConnectionInfo, databaseName, cubeId);

			var configuredCube = FindConfiguredCube();

			if (configuredCube != null)
			{
				// When a configured cube is associated, its data source is pointed at the new
				// connection, and the connection keeps a reference back to that cube.
				DataSourceMapper.MapConnection(configuredCube, oldConnectionKey, connectionInfo);
				connectionInfo.ConfiguredCubeReference = new ResourceReference<ConfiguredCube>(configuredCube);
			}

			return connectionInfo;
		}

		private ConfiguredCube FindConfiguredCube()
		{
			return
				AssociatedConfiguredCubes
					.Select(r => r.ResourceForWrite)
					.OfType<ConfiguredCube>()
					.SingleOrDefault();
		}

		public void Map(ICubeConnectionInfo newConnection)
		{
			// This overload leaves MappedConnectionKey unchanged, so later calls still remap from
			// the same current key.
			DataSourceMapper.MapConnections(AssociatedResources, CurrentConnectionKey.QueryConnectionKey, newConnection);
			ServerConnectionInfos.Init([newConnection.ServerConnectionInfo]);
		}
	}
}
