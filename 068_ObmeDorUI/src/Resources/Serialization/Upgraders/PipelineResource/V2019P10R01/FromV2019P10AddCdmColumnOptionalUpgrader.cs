/*
 * Sets Optional to false on every serialized SCdmColumn when moving from V2019P10 to V2019P10R01.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P10R01
{
public partial class FromV2019P10AddCdmColumnOptionalUpgrader : IJObjectUpgrader     
{
    public Version FromVersion => PipelineResourceVersion.V2019P10;

    public Version ToVersion => PipelineResourceVersion.V2019P10R01;

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        // The value is written unconditionally, so any existing Optional value is overwritten with
        // false.
        json["Optional"] = false;
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SerializationModel.SCdmColumn, ObmeDor.SerializationModel";
    }

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
}
}
