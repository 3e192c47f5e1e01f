/*
 * Supplies resources grouped by cube connection for missing-members work over a list of resource
 * ids. Initialize must run before the other members. It creates a new schema remap forest, builds
 * references from the ids, collects the distinct connections those resources use, and maps each
 * connection key to the references using it. GetResourceReferences and GetResources then read that
 * map, and GetResources reloads each resource before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

using Newtonsoft.Json;

using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.ImportExport;
using GarmeFen.Resources.MissingMembers;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.Resolutions
{
    public class ResourceIdMissingMembersProvider : IMissingMembersProvider, IConnectionResourceProvider
    {
        [ScriptIgnore]
        [JsonIgnore]
        public IMissingMembersProgressTracker ProgressTracker { get; } = new MissingMembersProgressTracker();

        [ForXmlSerializationOnly]
        public ResourceIdMissingMembersProvider()
        {
        }

        public ResourceIdMissingMembersProvider(IEnumerable<Guid> resourceIds)
        {
            ResourceIds = resourceIds.ToList();
        }

        public List<Guid> ResourceIds { get; set; }

        [ScriptIgnore]
        [JsonIgnore]
        public ISchemaRemapForest SchemaRemapForest { get; private set; }

        [ScriptIgnore]
        [JsonIgnore]
        public IEnumerable<IResourceReference> References { get; private set; }

        [ScriptIgnore]
        [JsonIgnore]
        public IEnumerable<ICubeConnectionInfo> Connections { get; private set; }

        private IDictionary<ConnectionKey, IList<IResourceReference>> ConnectionMap { get; set; }

        public void Initialize()
        {
            SchemaRemapForest = new SchemaRemapForest();
            References = BuildReferences();
            Connections = GetConnections();
            ConnectionMap = BuildMappings();
        }

        /// <summary>
        /// Can be overridden. By default it builds one new reference per id and keeps duplicate
        /// ids.
        /// </summary>
        protected virtual IReadOnlyList<IResourceReference> BuildReferences() =>
            ResourceIds.Select(id => new ResourceReference<Resource>(id)).ToList();

        /// <summary>
        /// Drops null connections and keeps one connection per key, the first one seen.
        /// </summary>
        private IEnumerable<ICubeConnectionInfo> GetConnections() =>
            References
                .SelectMany(r => r.ResourceForRead.ToEnumerable().GetAllConnections())
                .NotNull()
                .DistinctBy(c => c.Key())
                .ToList();

        public void Clear()
        {
            // Calling Clear before Initialize does nothing, because the forest is null until then.
            if (SchemaRemapForest != null)
            {
                SchemaRemapForest.Clear();
            }
        }

        private IDictionary<ConnectionKey, IList<IResourceReference>> BuildMappings()
        {
            var map = new Dictionary<ConnectionKey, IList<IResourceReference>>();
            foreach (var reference in References)
            {
                foreach (var connection in reference.ResourceForRead.ToEnumerable().GetAllConnections())
                {
                    var key = connection.Key();
                    // A list is created the first time a key is seen. A reference that uses the
                    // same connection twice is added twice, and GetResourceReferences removes such
                    // duplicates by Id.
                    if (map.GetOrDefault(key) == null)
                    {
                        map[key] = new List<IResourceReference>();
                    }

                    map[key].Add(reference);
                }
            }

            return map;
        }

        public IEnumerable<IResourceReference> GetResourceReferences(ConnectionKey connectionKey) =>
            ConnectionMap.GetOrDefault(connectionKey).DistinctBy(r => r.Id);

        public IEnumerable<Resource> GetResources(ConnectionKey connectionKey) =>
            GetResourceReferences(connectionKey).Select(r =>
            {
                // The reload runs lazily, so every enumeration reloads each resource again.
                r.RefreshFromPersistence();

                return r.ResourceForRead;
            });
    }
}
