/*
 * Defines a string system setting for the SendGrid API key in the Mail category. Because it
 * overrides IsSecureSetting, writes through SettingBase.WriteTo carry the secure flag, although
 * the value itself stays a plain string.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class SendGridApiKey : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public SendGridApiKey(ISystemSettingsStore store) : base(store) {}

        public override string Key => "SendGridApiKey";
        public string Category => CoreSettingsText.cMail;
        public string Caption => "SendGrid API Key";
        public string Description => "The API key for sending emails via SendGrid";
        
        public override bool IsDebugSetting => true;

        public override bool IsSecureSetting => true;
    }
}
