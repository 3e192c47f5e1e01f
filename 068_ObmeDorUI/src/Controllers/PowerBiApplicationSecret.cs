/*
 * Declares the PowerBiApplicationSecret system setting on SecureStringSetting instead of
 * StringSetting, with the same store, miscellaneous category and localized text as the application
 * id setting.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.Localization;
using GarmeFen.Core.Settings;

namespace ObmeDor.UI.Controllers
{
    /// <summary>
    /// Registered as one shared Autofac instance, matching the other settings here.
    /// </summary>
    [SingleInstance]
    public class PowerBiApplicationSecret : SecureStringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public PowerBiApplicationSecret(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key =>
            "PowerBiApplicationSecret";

        public string Category =>
            CoreSettingsText.cMiscellaneous;

        public string Caption =>
            DataModellingSettingsText.PowerBiApplicationSecretCaption;

        public string Description =>
            DataModellingSettingsText.PowerBiApplicationSecretDescription;
    }
}
