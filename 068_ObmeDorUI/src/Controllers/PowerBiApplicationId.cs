/*
 * Declares the plain-string system setting PowerBiApplicationId, stored via ISystemSettingsStore
 * and shown in the miscellaneous category with a localized caption and description.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.Localization;
using GarmeFen.Core.Settings;

namespace ObmeDor.UI.Controllers
{
    /// <summary>
    /// Autofac creates one shared instance, so all consumers receive the same setting object.
    /// </summary>
    [SingleInstance]
    public class PowerBiApplicationId : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public PowerBiApplicationId(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key =>
            "PowerBiApplicationId";

        public string Category =>
            CoreSettingsText.cMiscellaneous;

        public string Caption =>
            DataModellingSettingsText.PowerBiApplicationIdCaption;

        public string Description =>
            DataModellingSettingsText.PowerBiApplicationIdDescription;
    }
}
