/*
 * Visible string system setting for a URL, shown under application metrics next to SeqApiKey. It
 * is not flagged secure and has no default override.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class SeqUrl : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public SeqUrl(ISystemSettingsStore store) : base(store) { }

    public override string Key => "SeqUrl";
    public string Category => CoreSettingsText.cApplicationMetrics;
    public string Caption => CoreSettingsText.pSeqUrl;
    public string Description => CoreSettingsText.pSeqUrl_Desc;
}
