/*
 * Renames one assembly-qualified metadata type name inside serialized STypeProperties objects when
 * they move from V2016P1R01 to V2016P1R02. Upgrade changes AssemblyQualifiedName only when it
 * equals the old name exactly.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceMetadataResource.V2016P1R02
{
    public class FromV2016P1R01CrmMetadataAssemblyQualifiedNameUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => DataSourceMetadataResourceVersion.V2016P1R01;
        
        public Version ToVersion => DataSourceMetadataResourceVersion.V2016P1R02;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The comparison is exact and case-sensitive. Any other value, including one already
            // in the new form, is left alone, so running the step again changes nothing.
            if (json.ValueAs<string>("AssemblyQualifiedName")
                    == "ObmeDor.DataSources.DynamicsCrm.Metadata.DynamicsCrmMetadata, ObmeDor.DataSources.DynamicsCrm")
            {
                // Only the namespace and assembly parts change, with DataSources becoming
                // DataSource; the class name stays the same.
                json["AssemblyQualifiedName"] =
                    "ObmeDor.DataSource.DynamicsCrm.Metadata.DynamicsCrmMetadata, ObmeDor.DataSource.DynamicsCrm";
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName
                   == "ObmeDor.SerializationModel.STypeProperties, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
