/*
 * Renames a namespace inside the $type tag of any serialized object whose class name mentions the
 * old namespace, moving it from V2016P1R01 to V2016P1R02.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceMetadataResource.V2016P1R02
{
    public class FromV2016P1R01CrmMetadataNamespaceUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => DataSourceMetadataResourceVersion.V2016P1R01;
        
        public Version ToVersion => DataSourceMetadataResourceVersion.V2016P1R02;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Replace changes every occurrence. For example, "ObmeDor.DataSources.DynamicsCrm.X,
            // ObmeDor.DataSources.DynamicsCrm" becomes "ObmeDor.DataSource.DynamicsCrm.X,
            // ObmeDor.DataSource.DynamicsCrm".
            json["$type"] = json.ValueAs<string>("$type")
                .Replace("ObmeDor.DataSources.DynamicsCrm", "ObmeDor.DataSource.DynamicsCrm");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // This is a substring match, so any class in that namespace or assembly qualifies, not
            // just one fixed type.
            return qualifiedClassName.Contains("ObmeDor.DataSources.DynamicsCrm");
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
