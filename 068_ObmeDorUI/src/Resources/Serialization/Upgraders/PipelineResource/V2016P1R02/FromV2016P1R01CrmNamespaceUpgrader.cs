/*
 * Rewrites the DynamicsCrm namespace inside the Metadata string of serialized SSourceTableSchema
 * objects as pipeline resource JSON moves from V2016P1R01 to V2016P1R02. CanUpgrade selects
 * objects by assembly-qualified type name, and Upgrade edits each selected object in place.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2016P1R02
{
    using System;
    using GarmeFen.Core.Resources;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;

    /// <summary>
    /// Fixes the namespace of the Crm metadata entities
    /// </summary>
    public class FromV2016P1R01CrmNamespaceUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2016P1R01;
        public Version ToVersion => PipelineResourceVersion.V2016P1R02;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var metadata = json.SafeValueAs<string>("Metadata");

            // A schema with no Metadata string is left exactly as it was.
            if (metadata == null)
            {
                return;
            }

            // String.Replace swaps every occurrence, so "ObmeDor.DataSources.DynamicsCrm.X"
            // becomes "ObmeDor.DataSource.DynamicsCrm.X"; text without the old namespace is
            // returned unchanged.
            json["Metadata"] = metadata.Replace("ObmeDor.DataSources.DynamicsCrm", "ObmeDor.DataSource.DynamicsCrm");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SSourceTableSchema, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
