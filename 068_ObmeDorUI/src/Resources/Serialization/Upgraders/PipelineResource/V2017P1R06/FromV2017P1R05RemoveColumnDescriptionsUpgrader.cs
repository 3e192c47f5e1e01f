/*
 * Strips the Description property from serialized objects of the listed column-related types as
 * pipeline resource JSON moves from V2017P1R05 to V2017P1R06. CanUpgrade matches an object's
 * assembly-qualified type name against TypesToUpgrade, and Upgrade removes the property from that
 * object in place. The step comes right after the V2017P1R05 upgrade, which copies those
 * descriptions into translations and column notes.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R06
{
    using System;
    using global::System.Linq;
    using GarmeFen.Core.Resources;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;

    /// <summary>
    /// Removes the property Description from the objects SCalculation, SColumn, SColumnUpdateOptions, SLoaderColumnUpdateOptions, SLookup, SPivotColumnSettings, SPrimaryKeyAggregation,
    /// SRowCountAggregation, SUnionSideOnlyUnionMapping, SUnpivotMeasureColumnSettings
    /// </summary>
    public class FromV2017P1R05RemoveColumnDescriptionsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// Assembly-qualified names compared by exact string equality; any type not listed keeps
        /// its Description.
        /// </summary>
        private static readonly string[] TypesToUpgrade =
                               {
                                   "ObmeDor.SerializationModel.SCalculation, ObmeDor.SerializationModel",
                                   "ObmeDor.SerializationModel.SColumn, ObmeDor.SerializationModel",
                                   "ObmeDor.SerializationModel.SColumnUpdateOptions, ObmeDor.SerializationModel",
                                   "ObmeDor.SerializationModel.SLoaderColumnUpdateOptions, ObmeDor.SerializationModel",
                                   "ObmeDor.SerializationModel.SLookup, ObmeDor.SerializationModel",
                                   "ObmeDor.SerializationModel.SPivotColumnSettings, ObmeDor.SerializationModel",
                                   "ObmeDor.SerializationModel.SPrimaryKeyAggregation, ObmeDor.SerializationModel",
                                   "ObmeDor.SerializationModel.SRowCountAggregation, ObmeDor.SerializationModel",
                                   "ObmeDor.SerializationModel.SUnionSideOnlyUnionMapping, ObmeDor.SerializationModel",
                                   "ObmeDor.SerializationModel.SUnpivotMeasureColumnSettings, ObmeDor.SerializationModel"
                               };

        public Version FromVersion => PipelineResourceVersion.V2017P1R05;

        public Version ToVersion => PipelineResourceVersion.V2017P1R06;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Only the Description key goes; every other property of the object is kept.
            json.Remove("Description");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return TypesToUpgrade.Contains(qualifiedClassName);
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
