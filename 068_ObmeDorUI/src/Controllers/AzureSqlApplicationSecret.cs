/*
 * Defines a secret system setting held as a secure string under the key AzureSqlApplicationSecret
 * in the injected system settings store, shown in the miscellaneous settings category with its own
 * localized caption and description.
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
/// Registered as one shared instance, and, like the application ID setting, it lists only the
/// InteractiveEntraForAzureWarehouse feature switch.
/// </summary>
[SingleInstance]
public class AzureSqlApplicationSecret(ISystemSettingsStore store) :
    SecureStringSetting<ISystemSettingsStore>(store), IVisibleSystemSetting
{
    /// <inheritdoc />
    public override string Key => "AzureSqlApplicationSecret";

    /// <inheritdoc />
    public string Category => CoreSettingsText.cMiscellaneous;

    /// <inheritdoc />
    public string Caption => DataModellingSettingsText.AzureSqlApplicationSecretCaption;

    /// <inheritdoc />
    public string Description => DataModellingSettingsText.AzureSqlApplicationSecretDescription;

    /// <inheritdoc />
    public override IEnumerable<FeatureSwitch> FeatureSwitches =>
    [
        ModellerCoreSwitch.InteractiveEntraForAzureWarehouse
    ];
}
