/*
 * Converts the boolean ShouldMaterialize of a serialized SPipeline into a MaterializationMode
 * string for the V2017P3 to V2018P1 step. It then drops the old boolean so that only the new
 * property remains.
 */
using System;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2018P1
{

public partial class FromV2017P3MaterializationModeOverride : IJObjectUpgrader
{
    #region IJObjectUpgradeTransform

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        bool shouldMaterialize = json.ValueAs<bool>("ShouldMaterialize");
        // For example, ShouldMaterialize true gives "Table", and false gives
        // "OptimizedForReporting".
        json["MaterializationMode"] = shouldMaterialize ? "Table" : "OptimizedForReporting";
        // remove the property that we are indirectly replacing
        json.Remove("ShouldMaterialize");
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
    }
    #endregion

    #region IUpgrader

    public Version FromVersion => PipelineResourceVersion.V2017P3;
    public Version ToVersion => PipelineResourceVersion.V2018P1;

    #endregion

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
}

}
