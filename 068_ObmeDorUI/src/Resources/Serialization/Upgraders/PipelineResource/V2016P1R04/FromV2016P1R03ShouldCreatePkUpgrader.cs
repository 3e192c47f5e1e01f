/*
 * Carries the PerformWarehouseIncrementalLoad flag of serialized SPipeline objects over to
 * ShouldCreatePk as pipeline resource JSON moves from V2016P1R03 to V2016P1R04. CanUpgrade matches
 * only the SPipeline type name, and Upgrade edits that object in place.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2016P1R04
{
    using System;
    using GarmeFen.Core.Resources;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;

    /// <summary>
    /// Converts from the PerformWarehouseIncrementalLoad flag to ShouldCreatePk
    /// </summary>
    public class FromV2016P1R03ShouldCreatePkUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2016P1R03;
        public Version ToVersion => PipelineResourceVersion.V2016P1R04;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var performWarehouseIncrementalLoad = json.ValueAs<bool>("PerformWarehouseIncrementalLoad");

            // Only a true flag writes ShouldCreatePk; when it is false, ShouldCreatePk keeps
            // whatever it held, and the old flag itself is not removed.
            if (performWarehouseIncrementalLoad)
            {
                json["ShouldCreatePk"] = true;
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
