/*
 * Serves the stored import's references, cube connections and schema remap data to missing-member
 * handling. It holds only a state pocket key, which survives XML and JSON serialization. Every
 * other member looks the import up again through an ImportController built from that key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.ImportExport;
using GarmeFen.Resources.MissingMembers;
using GarmeFen.Resources.Resolutions;
using Pelvazo.Query;
using Pelvazo.Query.SchemaRemapping;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public class ImportMissingMembersProvider : IMissingMembersProvider, IConnectionResourceProvider
    {
        /// <summary>
        /// A new ImportController is built on each access, so this provider keeps no import
        /// reference and always reads the current stored instance.
        /// </summary>
        private GarmeFen.Resources.ImportExport.Import Import => new ImportController(StatePocketKey).ResourceInstance;

        public string StatePocketKey { get; set; }

        [ScriptIgnore, JsonIgnore]
        public IMissingMembersProgressTracker ProgressTracker { get; } = new MissingMembersProgressTracker();

        [ForXmlSerializationOnly]
        public ImportMissingMembersProvider() { }

        public ImportMissingMembersProvider(string statePocketKey)
        {
            StatePocketKey = statePocketKey;
        }

        public bool HasResources
        {
            // True when any reference's resource type can hold schema objects. The type is
            // resolved by name through ResourceTypeManager, and the result is false when there are
            // no references.
            [ForXmlSerializationOnly]
            get => References.Any(r => typeof(ISchemaObjectContainer).IsAssignableFrom(ResourceTypeManager.GetResourceType(r.ResourceTypeName)));
        }

        [ScriptIgnore, JsonIgnore]
        public ISchemaRemapForest SchemaRemapForest => Import.SchemaRemapForest;

        /// <summary>
        /// Yields an empty sequence instead of failing when no import is stored under the key.
        /// </summary>
        [ScriptIgnore, JsonIgnore]
        public IEnumerable<IResourceReference> References => Import == null ? Enumerable.Empty<IResourceReference>() : Import.References;

        [ScriptIgnore, JsonIgnore]
        public IEnumerable<ICubeConnectionInfo> Connections => Import.CubeMappingSet == null 
            ? Enumerable.Empty<ICubeConnectionInfo>() 
            : Import.CubeMappingSet.MappedConnections;

        public IEnumerable<IResourceReference> GetResourceReferences(ConnectionKey connectionKey)
        {
            return Import.CubeMappingSet.GetResourceReferences(connectionKey);
        }

        public IEnumerable<Resource> GetResources(ConnectionKey connectionKey)
        {
            return Import.CubeMappingSet.GetResources(connectionKey);
        }

        public void Initialize()
        {
        }

        public void Clear()
        {
            SchemaRemapForest.Clear();
        }
    }
}
