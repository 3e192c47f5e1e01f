/*
 * Defines a plain-text system setting under the key AzureSqlApplicationId, backed by the injected
 * system settings store and shown in the miscellaneous settings category with a localized caption
 * and description.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.FeatureSwitching;
using ObmeDor.Core;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Controllers;

/// <summary>
/// Registered as one shared instance, so the setting's single feature switch is
/// InteractiveEntraForAzureWarehouse.
/// </summary>
[SingleInstance]
public class AzureSqlApplicationId(ISystemSettingsStore store) :
    StringSetting<ISystemSettingsStore>(store), IVisibleSystemSetting
{
    /// <inheritdoc />
    public override string Key => "AzureSqlApplicationId";

    /// <inheritdoc />
    public string Category => CoreSettingsText.cMiscellaneous;

    /// <inheritdoc />
    public string Caption => DataModellingSettingsText.AzureSqlApplicationIdCaption;

    /// <inheritdoc />
    public string Description => DataModellingSettingsText.AzureSqlApplicationIdDescription;

    /// <inheritdoc />
    public override IEnumerable<FeatureSwitch> FeatureSwitches =>
    [
        ModellerCoreSwitch.InteractiveEntraForAzureWarehouse,
    ];
}
