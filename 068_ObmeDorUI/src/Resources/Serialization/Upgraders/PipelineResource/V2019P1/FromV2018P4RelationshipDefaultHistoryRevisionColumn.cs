/*
 * Adds a default HistoryRevisionInferenceColumn reference to serialized SPipelineRelationship
 * objects during the V2018P4 to V2019P1 step. A relationship that already holds the property keeps
 * it. Any other relationship gets a column reference pointing at the Pelvazo_Timestamp column.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P1
{
public partial class FromV2018P4RelationshipDefaultHistoryRevisionColumn : IJObjectUpgrader
{
    #region IJObjectUpgrader

    public Version FromVersion => PipelineResourceVersion.V2018P4;

    public Version ToVersion => PipelineResourceVersion.V2019P1;

    #endregion

    #region IJObjectUpgradeTransform

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        // The decision rests on whether the key exists, not on its value. A present key is kept
        // whatever it holds, so a second run changes nothing.
        if (json.ContainsKey("HistoryRevisionInferenceColumn"))
        {
            return;
        }

        // Name and DatabaseName are both Pelvazo_Timestamp. The ColumnId Value is the same fixed
        // id string that the V2019P4 upgrader compares against.
        json["HistoryRevisionInferenceColumn"] = new JsonObject
        {
            ["$type"] = "ObmeDor.SerializationModel.SColumnReference, ObmeDor.SerializationModel",
            ["Name"] = "Pelvazo_Timestamp",
            ["DatabaseName"] = "Pelvazo_Timestamp",
            ["ColumnId"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SColumnId, ObmeDor.SerializationModel",
                ["Value"] = "Pelvazo_Timestamp E5F88284-8623-4C5D-B28A-7E6129346AFE"
            }
        };
    }

    #endregion

    #region IJObjectUpgrader

    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SerializationModel.SPipelineRelationship, ObmeDor.SerializationModel";
    }

    #endregion

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
}
}
