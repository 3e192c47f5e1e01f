using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Caching;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Collections.Threading;
using Pelvazo.Query;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.DataSources
{
	public static class DataSourceMapper
	{
		/// <summary>
		/// Each resource is remapped and saved in parallel, so a failure partway through can leave
		/// some resources saved and others not.
		/// </summary>
		public static void MapConnectionsAndSave(IEnumerable<Resource> references, ConnectionKey oldConnectionKey, 
			ICubeConnectionInfo newConnection, IResourceRepository resourceRepository)
		{
			references
				.AsParallelInContext(WebContext.Current)
				.ForAll
					(resource =>
						{
							MapConnection(resource, oldConnectionKey, newConnection);
							resourceRepository.SaveOrCreate(resource); // We have to save here b/c we're doing this in a deferred upgrade
						});
		}

		public static void MapConnections(IEnumerable<IResourceReference> references, ConnectionKey oldQueryConnectionKey,
			ICubeConnectionInfo newConnection)
		{
			references
				.AsParallelInContext(WebContext.Current)
				.ForAll(
					reference =>
						{
							// The reference is reloaded from persistence before its resource is
							// remapped for write.
							reference.RefreshFromPersistence(); // needed since this function can put the reference in "deferredUpgrade" mode
							MapConnection(reference.ResourceForWrite, oldQueryConnectionKey, newConnection);
						}
				);
		}

		/// <summary>
		/// Key catalogs are rewritten first, then a missing connection or one with the old key is
		/// replaced. The same mapping recurses into every embedded resource.
		/// </summary>
		public static void MapConnection(Resource resource, ConnectionKey oldQueryConnectionKey,
		                                 ICubeConnectionInfo newConnection)
		{
			UpdateConnectionKey(resource, oldQueryConnectionKey, CubeConnectionInfoExtensions.Key(newConnection));

			if (resource is IRequiresACubeConnection cubeConnectionContainer &&
			    (cubeConnectionContainer.Connection == null || oldQueryConnectionKey.Equals(CubeConnectionInfoExtensions.Key(cubeConnectionContainer.Connection))))
			{
				cubeConnectionContainer.Connection = newConnection;
				// Setting the connection does not persist it, so the resource is flagged for a
				// deferred upgrade.
				resource.DeferredUpgrade();
			}
			
			var references = resource.GetEmbeddedReferences(false);
			foreach (var reference in references)
			{
				MapConnection(reference.ResourceForWrite, oldQueryConnectionKey, newConnection);
			}
		}

		private static void UpdateConnectionKey(Resource resource, ConnectionKey oldConnectionKey, ConnectionKey newConnectionKey)
		{
			if (resource is IUsesConnectionKeys keyedResource)
			{
				keyedResource.UpdateConnectionCatalogs(oldConnectionKey, newConnectionKey);
			}
		}

		/// <summary>
		/// When the new key already exists, its entry is merged with the moved one instead of being
		/// overwritten.
		/// </summary>
		public static void UpdateConnectionDictionary<TValue>(this IDictionary<ConnectionKey, TValue> dictionary, ConnectionKey oldKey, ConnectionKey newKey)
			where TValue : IMergable<TValue>
		{
			// move the old connection key view state to the new connection key
			dictionary.TransformKeysAndMergeValues
				(
					kv => kv.Key.Equals(oldKey)
					      	? newKey
					      	: kv.Key,
					(v1, v2) => v1.MergeWith(v2)
				);
		}
	}
}
