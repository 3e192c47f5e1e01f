/*
 * Secure, debug string system setting for an API key, shown under the publishing category with no
 * default override.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class SlackApiKey : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public SlackApiKey(ISystemSettingsStore store) : base(store) { }

    public override string Key => "SlackApiKey";
    public string Category => CoreSettingsText.cPublishing;
    /// <summary>
    /// Caption and description are literal text here, not CoreSettingsText resources.
    /// </summary>
    public string Caption => "Slack Api Key";
    public string Description => "Slack Api Key";
    public override bool IsDebugSetting => true;
    public override bool IsSecureSetting => true;
}
