/*
 * Replaces three flat fields of a serialized SCalculation with one nested SCalculationStatus
 * object under Status, for the V2018P2 to V2018P3 step. The three fields are ExpressionHasChanged,
 * ValidationMessage and IsOwnError. All three are read and removed first, and then a single status
 * is chosen from their values.
 */
using System;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2018P3
{

public partial class FromV2018P2AddCalculationSettingStatus : IJObjectUpgrader
{
    #region IJObjectUpgradeTransform

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        var expressionHasChanged = json.ValueAs<bool>("ExpressionHasChanged");
        json.Remove("ExpressionHasChanged");

        // ValidationMessage is read with SafeValueAs, while the two flags use ValueAs. A null
        // message here is treated as no recorded error.
        var validationMessage = json.SafeValueAs<string>("ValidationMessage");
        json.Remove("ValidationMessage");

        var isOwnError = json.ValueAs<bool>("IsOwnError");
        json.Remove("IsOwnError");

        // The order of the checks matters. A changed expression wins over any stored message, so
        // ExpressionHasChanged true gives Untested even when ValidationMessage is set.
        if (expressionHasChanged)
        {
            json["Status"] = CreateStatus("Untested", null);
        }
        else if (validationMessage != null)
        {
            // For example, message "x" with IsOwnError true gives Type WarehouseError and
            // ErrorMessage "x". With IsOwnError false it gives DependencyError.
            json["Status"] = CreateStatus(isOwnError ? "WarehouseError" : "DependencyError", validationMessage);
        }
        else
        {
            json["Status"] = CreateStatus("Valid", null);
        }
    }

    /// <summary>
    /// Builds the status object with its $type tag. The errorMessage is null for the Untested and
    /// Valid cases.
    /// </summary>
    private static JsonObject CreateStatus(string statusType, string errorMessage)
    {
        return new JsonObject 
        {
            ["$type"] = "ObmeDor.SerializationModel.SCalculationStatus, ObmeDor.SerializationModel",
            ["Type"] = statusType,
            ["ErrorMessage"] = errorMessage,
        };
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SerializationModel.SCalculation, ObmeDor.SerializationModel";
    }
    #endregion

    #region IUpgrader

    public Version FromVersion => PipelineResourceVersion.V2018P2;
    public Version ToVersion => PipelineResourceVersion.V2018P3;

    #endregion

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
}

}
