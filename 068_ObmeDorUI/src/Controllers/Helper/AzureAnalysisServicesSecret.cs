/*
 * Defines a system setting, shown to users, that stores a secure string in the system settings
 * store under the key AzureAnalysisServicesApplicationSecret, which differs from the class name.
 * The caption and description are localized, and one instance is shared.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.Localization;
using GarmeFen.Core.Settings;

namespace ObmeDor.UI.Controllers.Helper
{
    [SingleInstance]
    public class AzureAnalysisServicesSecret : SecureStringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public AzureAnalysisServicesSecret(ISystemSettingsStore store) : base(store)
        {

        }

        public override string Key => "AzureAnalysisServicesApplicationSecret";

        public string Category => CoreSettingsText.cMiscellaneous;

        public string Caption => DataModellingSettingsText.AzureAnalysisServicesSecretCaption;

        public string Description => DataModellingSettingsText.AzureAnalysisServicesSecretDescription;
    }
}
