/*
 * Turns the Name object of a serialized SCdmColumn into a localizable string built from its
 * Display part, for the V2019P5 to V2019P6 step. The injected StringToLocalizableStringUpgrader
 * does the conversion itself.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;
using ObmeDor.UI;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P6
{
public partial class FromV2019P5CdmConsolidateColumnNamesUpgrader : IJObjectUpgrader
{
    /// <summary>
    /// Set by the constructor; its SLocalizableJsonFromValue method builds the new Name value.
    /// </summary>
    StringToLocalizableStringUpgrader _localizableStringUpgrader;

    public FromV2019P5CdmConsolidateColumnNamesUpgrader(StringToLocalizableStringUpgrader localizableStringUpgrader)
    {
        _localizableStringUpgrader = localizableStringUpgrader;
    }

    #region IJObjectUpgrader

    public Version FromVersion => PipelineResourceVersion.V2019P5;

    public Version ToVersion => PipelineResourceVersion.V2019P6;

    #endregion

    #region IJObjectUpgradeTransform

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        // Only Display is kept, and any other parts of the old Name object are lost when Name is
        // overwritten.
        var displayName = json.ValueAs<JsonObject>("Name").SafeValueAs<string>("Display");
        json["Name"] = _localizableStringUpgrader.SLocalizableJsonFromValue(displayName);
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SerializationModel.SCdmColumn, ObmeDor.SerializationModel";
    }
    #endregion

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
}
}
