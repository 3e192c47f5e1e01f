/*
 * Moves serialized SPipelineRelationship objects off the default Pelvazo_Timestamp history
 * revision column and onto a Pelvazo_CreatedTime reference, for the V2019P3 to V2019P4 step.
 * Relationships that point at any other column are left as they are.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P4
{
public partial class FromV2019P3ChangeRelationshipHistoryRevisionColumnToCreateTimeUpgrader : IJObjectUpgrader
{
    /// <summary>
    /// Must equal the ColumnId Value that the V2019P1 upgrader writes as its default, so that only
    /// relationships still on that default are switched.
    /// </summary>
    private const string PelvazoTimestampColumnId = "Pelvazo_Timestamp E5F88284-8623-4C5D-B28A-7E6129346AFE";

    #region IJObjectUpgrader

    public Version FromVersion => PipelineResourceVersion.V2019P3;

    public Version ToVersion => PipelineResourceVersion.V2019P4;

    #endregion

    #region IJObjectUpgradeTransform

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        // The match uses the ColumnId Value alone. Name and DatabaseName of the old reference are
        // not compared.
        if (json.ValueAs<JsonObject>("HistoryRevisionInferenceColumn").ValueAs<JsonObject>("ColumnId").ValueAs<string>("Value") != PelvazoTimestampColumnId)
        {
            return;
        }

        // The whole reference object is replaced rather than edited, so Name, DatabaseName and
        // ColumnId all change together to the created time column.
        json["HistoryRevisionInferenceColumn"] = new JsonObject
        {
            ["$type"] = "ObmeDor.SerializationModel.SColumnReference, ObmeDor.SerializationModel",
            ["Name"] = "Pelvazo_CreatedTime",
            ["DatabaseName"] = "Pelvazo_CreatedTime",
            ["ColumnId"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SColumnId, ObmeDor.SerializationModel",
                ["Value"] = "Pelvazo_CreatedTime 8449F7B2-5CA5-4D1D-8DA5-BFEBFB1C5AE3"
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
