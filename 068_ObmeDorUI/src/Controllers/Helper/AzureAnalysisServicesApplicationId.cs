/*
 * Defines a system setting, shown to users, that stores a string in the system settings store
 * under the key AzureAnalysisServicesApplicationId. It is listed under the miscellaneous category
 * with a localized caption and description, and one instance is shared.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.Localization;
using GarmeFen.Core.Settings;

namespace ObmeDor.UI.Controllers.Helper
{
    [SingleInstance]
    public class AzureAnalysisServicesApplicationId : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public AzureAnalysisServicesApplicationId(ISystemSettingsStore store) : base(store)
        {

        }

        public override string Key => "AzureAnalysisServicesApplicationId";

        public string Category => CoreSettingsText.cMiscellaneous;

        public string Caption => DataModellingSettingsText.AzureAnalysisServicesIdCaption;

        public string Description => DataModellingSettingsText.AzureAnalysisServicesIdDescription;
    }
}
