/*
 * Upgrades a serialized SPipeline object from V2017P2R10 to V2017P3 by adding a ForReporting flag
 * set to true. CanUpgrade limits the step to the SPipeline type name, and FromVersion and
 * ToVersion place it in the version chain.
 */
using System;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P3
{

public partial class FromV2017P2R10AddForReporting : IJObjectUpgrader
{
    #region IJObjectUpgradeTransform

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        // Only a null ForReporting entry is replaced, so a value already stored, true or false, is
        // kept and a second run changes nothing.
        if (json["ForReporting"] == null)
        {
            json["ForReporting"] = true;
        }
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
    }
    #endregion

    #region IUpgrader

    public Version FromVersion => PipelineResourceVersion.V2017P2R10;
    public Version ToVersion => PipelineResourceVersion.V2017P3;

    #endregion

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
}

}
