/*
 * Drops the Metadata string from serialized SSourceTableSchema objects as pipeline resource JSON
 * moves from V2017P2R07 to V2017P2R08; it is the same string the V2016P1R02 upgrader rewrites.
 * CanUpgrade checks the one-entry type list, and Upgrade removes the property in place.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R08
{
    using System;
    using global::System.Linq;
    using GarmeFen.Core.Resources;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;

    /// <summary>
    /// Removes the property Metadata from the object SSourceTableSchema
    /// </summary>
    internal class FromV2017P2R07RemoveMetadataStringFromSourceTableSchemaUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// A single entry, so CanUpgrade matches only SSourceTableSchema, by exact
        /// assembly-qualified name.
        /// </summary>
        private static readonly string[] TypesToUpgrade =
                             {
                                   "ObmeDor.SerializationModel.SSourceTableSchema, ObmeDor.SerializationModel",
                             };

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json.Remove("Metadata");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return TypesToUpgrade.Contains(qualifiedClassName);
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        public Version FromVersion => PipelineResourceVersion.V2017P2R07;

        public Version ToVersion => PipelineResourceVersion.V2017P2R08;
    }
}
