/*
 * Secure, visible string system setting for an API key, shown under application metrics. No
 * default is overridden, and unlike SeqUrl it is flagged secure.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class SeqApiKey : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public SeqApiKey(ISystemSettingsStore store) : base(store) { }

    public override string Key => "SeqApiKey";
    public string Category => CoreSettingsText.cApplicationMetrics;
    public string Caption => CoreSettingsText.pSeqApiKey;
    public string Description => CoreSettingsText.pSeqApiKey_Desc;
    public override bool IsSecureSetting => true;
}
