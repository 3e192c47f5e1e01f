/*
 * Rewrites serialized data source metadata type names so they point at the SageX3Common assembly
 * instead of the old SageX3 assembly, as the resource moves from V2016P1R03 to V2016P1R04.
 * CanUpgrade picks which JSON objects are visited by their class name. Upgrade then replaces every
 * matching old name in their "$type" and "AssemblyQualifiedName" values, using the read-only
 * _renameMap shared by both methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceMetadataResource.V2016P1R04
{
    /// <summary>
    /// Each key and value in the map is a full assembly-qualified name, so a single replacement
    /// changes both the namespace part and the assembly part of a name.
    /// </summary>
    public class FromV2016P1R03SageAssemblyMovedUpgrader : IJObjectUpgrader
    {
        // Did not want to add a reference to ObmeDor.DataSource.SageX3.Metadata just to get SageX3Metadata.TypeAssemblyName
        readonly IReadOnlyDictionary<string, string> _renameMap = new Dictionary<string, string>
        {
            { "ObmeDor.DataSource.SageX3.Metadata.Serialization.SSageX3CompanyMetadata, ObmeDor.DataSource.SageX3",            "ObmeDor.DataSource.SageX3Common.Metadata.Serialization.SSageX3CompanyMetadata, ObmeDor.DataSource.SageX3Common" },
            { "ObmeDor.DataSource.SageX3.Metadata.Serialization.SSageX3DimensionMetadata, ObmeDor.DataSource.SageX3",           "ObmeDor.DataSource.SageX3Common.Metadata.Serialization.SSageX3DimensionMetadata, ObmeDor.DataSource.SageX3Common" },
            { "ObmeDor.DataSource.SageX3.Metadata.Serialization.SSageX3DimensionTranslation, ObmeDor.DataSource.SageX3",        "ObmeDor.DataSource.SageX3Common.Metadata.Serialization.SSageX3DimensionTranslation, ObmeDor.DataSource.SageX3Common" },
            { "ObmeDor.DataSource.SageX3.Metadata.Serialization.SSageX3FolderMetadata, ObmeDor.DataSource.SageX3",            "ObmeDor.DataSource.SageX3Common.Metadata.Serialization.SSageX3FolderMetadata, ObmeDor.DataSource.SageX3Common" },
            { "ObmeDor.DataSource.SageX3.Metadata.Serialization.SSageX3LanguageMetadata, ObmeDor.DataSource.SageX3",           "ObmeDor.DataSource.SageX3Common.Metadata.Serialization.SSageX3LanguageMetadata, ObmeDor.DataSource.SageX3Common" },
            { "ObmeDor.DataSource.SageX3.Metadata.Serialization.SSageX3TableSourceMappingsMetadata, ObmeDor.DataSource.SageX3", "ObmeDor.DataSource.SageX3Common.Metadata.Serialization.SSageX3TableSourceMappingsMetadata, ObmeDor.DataSource.SageX3Common" },
            { "ObmeDor.DataSource.SageX3.Metadata.Serialization.SSageX3TableSourceMapping, ObmeDor.DataSource.SageX3",         "ObmeDor.DataSource.SageX3Common.Metadata.Serialization.SSageX3TableSourceMapping, ObmeDor.DataSource.SageX3Common" },
            { "ObmeDor.DataSource.SageX3.STableSummaryMetadata, ObmeDor.DataSource.SageX3",                                   "ObmeDor.DataSource.SageX3Common.Metadata.Serialization.STableSummaryMetadata, ObmeDor.DataSource.SageX3Common" },
            { "ObmeDor.DataSource.SageX3.STableLink, ObmeDor.DataSource.SageX3",                                              "ObmeDor.DataSource.SageX3Common.Metadata.Serialization.STableLink, ObmeDor.DataSource.SageX3Common" },
            { "ObmeDor.DataSource.SageX3.Metadata.SageX3Metadata, ObmeDor.DataSource.SageX3",                                 "ObmeDor.DataSource.SageX3Common.Metadata.SageX3Metadata, ObmeDor.DataSource.SageX3Common" },
        };

        public Version FromVersion => DataSourceMetadataResourceVersion.V2016P1R03;
        public Version ToVersion => DataSourceMetadataResourceVersion.V2016P1R04;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // A null value is passed over by the checks below, so a property that is missing here
            // is never created.
            var typeName = json.SafeValueAs<string>("$type");
            var assemblyName = json.SafeValueAs<string>("AssemblyQualifiedName");
            
            // Upgrade SDataSourceMetadata[Typed]
            foreach (var renameMapping in _renameMap)
            {
                // Contains rather than equality also rewrites names nested inside a longer string.
                // For example,
                // "System.Collections.Generic.List`1[[ObmeDor.DataSource.SageX3.STableLink,
                // ObmeDor.DataSource.SageX3]]" ends up naming the SageX3Common STableLink. The
                // local variable is reassigned so that later map entries test the already
                // rewritten text.
                if (typeName != null && typeName.Contains(renameMapping.Key))
                    json["$type"] = typeName = typeName.Replace(renameMapping.Key, renameMapping.Value);
                if (assemblyName != null && assemblyName.Contains(renameMapping.Key))
                    json["AssemblyQualifiedName"] = assemblyName = assemblyName.Replace(renameMapping.Key, renameMapping.Value);
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // Accepts any class name that contains an old SageX3 name. It also accepts
            // STypeProperties objects, whose AssemblyQualifiedName can hold one of the metadata
            // names that Upgrade rewrites.
            return _renameMap.Keys.Any(renameMapping => qualifiedClassName.Contains(renameMapping)) ||
                   qualifiedClassName == "ObmeDor.SerializationModel.STypeProperties, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
