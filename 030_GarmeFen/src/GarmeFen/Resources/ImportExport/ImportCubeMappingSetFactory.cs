/*
 * Builds a CubeMappingSet from resources, giving each distinct logical connection key one
 * ImportCubeMapping that records the resources using it. For each resource, mappings come from its
 * own non-inherited connections, treated as equal when their ViewComparisonString matches, and
 * from every connection key it references. The union means a resource reached by both routes is
 * added to that mapping only once. Resources that require a cube connection but have none all go
 * to one shared mapping with a fixed key. Registered as a single instance under both interfaces.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Connections;
using GarmeFen.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Utilities;
namespace GarmeFen.Resources.ImportExport
{
	[SingleInstance(As = new[] { typeof(IImportCubeMappingSetFactory), typeof(ICubeMappingSetFactory) })]
	public class ImportCubeMappingSetFactory : IImportCubeMappingSetFactory, ICubeMappingSetFactory
	{
		private ILogicalConnectionKeyFactory _connectionKeyFactory;

		public ImportCubeMappingSetFactory(ILogicalConnectionKeyFactory connectionKeyFactory)
		{
			_connectionKeyFactory = connectionKeyFactory;
		}

		// Builds a new factory on every access; nothing is cached.
		public static IImportCubeMappingSetFactory Default => new ImportCubeMappingSetFactory(new LogicalConnectionKeyFactory(new CubeItemFactory()));

		public IEnumerable<ICubeMapping> CreateCubeMappings(IEnumerable<IResourceReference> resources)
		{
			return Create(resources).CubeMappings;
		}

		public CubeMappingSet Create(IEnumerable<IResourceReference> resources)
		{
			CubeMappingSet cubeMappingSet = new CubeMappingSet(_connectionKeyFactory);
			foreach (IResourceReference resourceReference in resources)
			{
				IEnumerable<ImportCubeMapping> connectionMappings = from c in GetAllConnections(resourceReference)
				    select GetOrCreateConnectionMapping(cubeMappingSet, c);
				IEnumerable<ImportCubeMapping> connectionKeyMappings = from ck in GetAllConnectionKeys(resourceReference)
				    select GetOrCreateConnectionKeyMapping(cubeMappingSet, ck);
				// The mappings are created inside the deferred queries above, so they come into
				// being only when this union is enumerated.
				foreach (ImportCubeMapping mapping in connectionMappings.Union(connectionKeyMappings))
				{
					((List<IResourceReference>)mapping.AssociatedResources).Add(resourceReference);
				}
				// A resource that needs a cube connection but has none is also attached to the
				// shared missing-connection mapping.
				if (resourceReference.ResourceForRead.IfIs((IRequiresACubeConnection r) => r.Connection == null))
				{
					((List<IResourceReference>)GetOrCreateMissingConnectionMapping(cubeMappingSet).AssociatedResources).Add(resourceReference);
				}
			}
			return cubeMappingSet;
		}

		private static ImportCubeMapping GetOrCreateMissingConnectionMapping(CubeMappingSet cubeMappingSet)
		{
			// The key is fixed, so every resource without a connection lands in the same mapping.
			LogicalConnectionKey logicalConnectionKey = new LogicalConnectionKey(string.Empty, null, new NativeCubeItem(string.Empty, null));
			return GetOrCreateMapping(cubeMappingSet, logicalConnectionKey);
		}

		private ImportCubeMapping GetOrCreateConnectionKeyMapping(CubeMappingSet cubeMappingSet, ConnectionKey connectionKey)
		{
			LogicalConnectionKey logicalConnectionKey = _connectionKeyFactory.Create(connectionKey);
			return GetOrCreateMapping(cubeMappingSet, logicalConnectionKey);
		}

		private ImportCubeMapping GetOrCreateConnectionMapping(CubeMappingSet cubeMappingSet, ICubeConnectionInfo connection)
		{
			LogicalConnectionKey logicalConnectionKey = _connectionKeyFactory.Create(connection);
			ImportCubeMapping cubeMapping = GetOrCreateMapping(cubeMappingSet, logicalConnectionKey);
			// The server info is recorded even when it is a null one; only a real server sets
			// MappedConnectionKey to the original key.
			cubeMapping.ServerConnectionInfos.Add(connection.ServerConnectionInfo);
			if (!ServerConnectionInfo.IsNull(connection.ServerConnectionInfo))
			{
				cubeMapping.MappedConnectionKey = cubeMapping.OriginalConnectionKey;
			}
			return cubeMapping;
		}

		private static ImportCubeMapping GetOrCreateMapping(CubeMappingSet cubeMappingSet, LogicalConnectionKey logicalConnectionKey)
		{
			// Looks up or adds by logical key, so repeated keys across resources share one mapping
			// instance.
			return cubeMappingSet.CubeMappings.GetOrCreateNew(logicalConnectionKey, (LogicalConnectionKey _) => new ImportCubeMapping(logicalConnectionKey));
		}

		private static IEnumerable<ConnectionKey> GetAllConnectionKeys(IResourceReference resourceReference)
		{
			return resourceReference.ResourceForRead.GetAllConnectionKeys();
		}

		private static IEnumerable<ICubeConnectionInfo> GetAllConnections(IResourceReference resourceReference)
		{
			// Connections with equal ViewComparisonString count as one; inherited connections are
			// excluded from the result.
			IEqualityComparer<ICubeConnectionInfo> equalityComparer = GenericEqualityComparer.PropertyComparer((ICubeConnectionInfo c) => c.ViewComparisonString);
			return from c in resourceReference.ResourceForRead.ToEnumerable().GetAllConnections(equalityComparer)
			    where !(c is IInheritedCubeConnectionInfo)
			    select c;
		}
	}
}
