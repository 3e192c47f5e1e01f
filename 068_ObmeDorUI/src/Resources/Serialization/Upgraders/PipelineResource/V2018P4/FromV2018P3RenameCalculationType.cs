/*
 * Renames the serialized type of an SCalculation to SSqlExpressionCalculation in the V2018P3 to
 * V2018P4 step, leaving every other property unchanged.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2018P4
{

public partial class FromV2018P3RenameCalculationType : IJObjectUpgrader
{
    #region IJObjectUpgradeTransform

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        // Only the $type tag is overwritten. CanUpgrade has already matched the old SCalculation
        // name, so from here on the object is read as the new type.
        json["$type"] = "ObmeDor.SerializationModel.SSqlExpressionCalculation, ObmeDor.SerializationModel";
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SerializationModel.SCalculation, ObmeDor.SerializationModel";
    }
    #endregion

    #region IUpgrader

    public Version FromVersion => PipelineResourceVersion.V2018P3;
    public Version ToVersion => PipelineResourceVersion.V2018P4;

    #endregion

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
}

}
