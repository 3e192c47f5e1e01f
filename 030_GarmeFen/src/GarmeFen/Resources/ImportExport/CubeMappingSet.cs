/*
 * Holds an import's cube mappings, keyed by their original logical connection key, and remaps them
 * onto a chosen server, database and cube. Map by ids looks up each mapping and passes it to Map
 * by key. Map by key returns an empty result when ConnectionIsSame finds the target unchanged;
 * otherwise it changes the mapping in place and reports the resources tied to it. As a connection
 * resource provider, it exposes the distinct mapped connections and resolves the resources linked
 * to a connection key, refreshing them from persistence. The parameterless constructor is for XML
 * serialization and builds its own key factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Connections;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;
using Pelvazo.Utilities;
namespace GarmeFen.Resources.ImportExport
{
	[Serializable]
	public class CubeMappingSet : IConnectionResourceProvider
	{
		private readonly ILogicalConnectionKeyFactory _connectionKeyFactory;

		/// <summary>
		/// Replaced as a whole by the XML serializer through the CubeMappings setter.
		/// </summary>
		private ImportCubeMappingCollection _cubeMappingCollection;

		public CubeMappingSet(ILogicalConnectionKeyFactory connectionKeyFactory)
		{
			_connectionKeyFactory = connectionKeyFactory ?? throw new ArgumentNullException("connectionKeyFactory");
			_cubeMappingCollection = new ImportCubeMappingCollection();
		}

		[ForXmlSerializationOnly]
		public CubeMappingSet()
			: this(new LogicalConnectionKeyFactory(new CubeItemFactory()))
		{
		}

		public ImportCubeMappingCollection CubeMappings
		{
			get
			{
				return _cubeMappingCollection;
			}
			[ForXmlSerializationOnly]
			set
			{
				_cubeMappingCollection = value;
			}
		}

		/// <summary>
		/// Left out of XML because it is derived from CubeMappings. Null connections are dropped,
		/// and connections sharing a Key() collapse to one.
		/// </summary>
		[XmlIgnore]
		public IEnumerable<ICubeConnectionInfo> MappedConnections => CubeMappings.Select((ImportCubeMapping mapping) => mapping.MappedConnection)
			.NotNull()
			.DistinctBy((ICubeConnectionInfo c) => c.Key());

		public IEnumerable<ICubeConnectionInfo> Connections => MappedConnections;

		public IReadOnlyList<CubeMappingResult> Map(IEnumerable<Guid> mappingIds, IServerConnectionInfo serverConnectionInfo, string dataSourceName, string databaseName, string cubeId)
		{
			// First throws InvalidOperationException when an id matches no mapping. ToList forces
			// every remap to run now, in the order of mappingIds.
			return mappingIds.Select((Guid mappingId) => CubeMappings.First((ImportCubeMapping m) => m.UniqueId == mappingId)).Select(delegate(ImportCubeMapping mapping)
			{
				LogicalConnectionKey originalConnectionKey = mapping.OriginalConnectionKey;
				return Map(originalConnectionKey, serverConnectionInfo, dataSourceName, databaseName, cubeId);
			}).ToList();
		}

		public CubeMappingResult Map(LogicalConnectionKey originalConnectionKey, IServerConnectionInfo serverConnectionInfo, string dataSourceName, string databaseName, string cubeId)
		{
			ImportCubeMapping importCubeMapping = CubeMappings[originalConnectionKey];
			// Read before importCubeMapping.Map changes the mapping, so the result carries the
			// previous key.
			ConnectionKey queryConnectionKey = importCubeMapping.CurrentConnectionKey.QueryConnectionKey;
			// An unchanged target leaves the mapping and DataSourceName untouched and reports no
			// affected resources.
			if (ConnectionIsSame(importCubeMapping, serverConnectionInfo, databaseName, cubeId))
			{
				return new CubeMappingResult(Array.Empty<IResourceReference>(), queryConnectionKey, importCubeMapping);
			}
			importCubeMapping.Map(serverConnectionInfo, databaseName, cubeId, _connectionKeyFactory);
			importCubeMapping.DataSourceName = dataSourceName;
			IReadOnlyList<IResourceReference> affectedResources = importCubeMapping.AssociatedResources;
			return new CubeMappingResult(affectedResources, queryConnectionKey, importCubeMapping);
		}

		private static bool ConnectionIsSame(ImportCubeMapping cubeMapping, IServerConnectionInfo serverConnectionInfo, string databaseName, string cubeId)
		{
			IServerConnectionInfo existingServerConnectionInfo = cubeMapping.ServerConnectionInfos.NotNull().SingleOrDefaultIfMore();
			ConnectionKey queryConnectionKey = cubeMapping.CurrentConnectionKey.QueryConnectionKey;
			// The expected key holds only the database and cube id, with the other two parts null.
			ConnectionKey expectedKey = new ConnectionKey(databaseName, null, cubeId, null);
			if (queryConnectionKey.Equals(expectedKey))
			{
				// The database and cube must match and so must the server id. A null existing
				// server info counts as a different connection.
				return existingServerConnectionInfo != null && existingServerConnectionInfo.Id == serverConnectionInfo.Id;
			}
			return false;
		}

		public IEnumerable<IResourceReference> GetResourceReferences(ConnectionKey connectionKey)
		{
			// Mappings with no MappedConnection are skipped. A resource linked through several
			// mappings of the same connection is returned once, by Id.
			return (from mapping in CubeMappings.Where((ImportCubeMapping cm) => cm.MappedConnection != null && connectionKey.Equals(cm.MappedConnection.Key()))
			        from res in mapping.AssociatedResources
			        select res).DistinctBy((IResourceReference r) => r.Id);
		}

		public IEnumerable<Resource> GetResources(ConnectionKey connectionKey)
		{
			// Lazy: each resource and its persisted references are refreshed only when the result
			// is enumerated, and again on every enumeration.
			return GetResourceReferences(connectionKey).Select(delegate(IResourceReference r)
			{
				r.RefreshFromPersistence();
				foreach (IResourceReference persistedReference in r.ResourceForRead.GetPersistedReferences(false))
				{
					persistedReference.RefreshFromPersistence();
				}
				return r.ResourceForRead;
			});
		}
	}
}
