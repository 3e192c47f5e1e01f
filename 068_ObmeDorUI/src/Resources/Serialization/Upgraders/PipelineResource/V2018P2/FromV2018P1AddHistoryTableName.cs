/*
 * Gives every SHistoryStep in a serialized pipeline's Steps list a HistoryTableId when upgrading
 * from V2018P1 to V2018P2. Each id is built from the pipeline's database name and the step's own
 * Id, so each step in one pipeline gets its own table id.
 */
using System;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;
using System.Linq;
using Pelvazo.Text;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2018P2
{

public partial class FromV2018P1AddHistoryTableName : IJObjectUpgrader
{
    #region IJObjectUpgradeTransform

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        // The Database part of the pipeline's Name object becomes the prefix of every history
        // table id.
        string pipelineName = json.ValueAs<JsonObject>("Name").ValueAs<string>("Database");

        // Steps is stored as an object that wraps its items in a $values array. Only items whose
        // $type names SHistoryStep are changed, and other step types are left alone.
        foreach (var stepJson in json
            .ValueAs<JsonObject>("Steps")
            .ValueAs<JsonArray>("$values")
            .Values<JsonObject>()
            .Where(j => j.ValueAs<string>("$type") == "ObmeDor.SerializationModel.SHistoryStep, ObmeDor.SerializationModel")
        )
        {
            Guid id = Guid.Parse(stepJson.ValueAs<string>("Id"));
            // Each id is the pipeline database name, an underscore, then the step Guid in
            // FormatShort form.
            stepJson["HistoryTableId"] = pipelineName + "_" + id.FormatShort();
        }
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
    }
    #endregion

    #region IUpgrader

    public Version FromVersion => PipelineResourceVersion.V2018P1;
    public Version ToVersion => PipelineResourceVersion.V2018P2;

    #endregion

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
}

}
