/*
 * Two system settings for a translation service: a secure, visible key under miscellaneous, and an
 * endpoint URL that is not shown and carries a fixed default.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class TranslationServiceKey : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public TranslationServiceKey(ISystemSettingsStore store) : base(store) { }

    /// <summary>
    /// The key is not given a default, so its default comes from StringSetting.
    /// </summary>
    public override string Key => "TranslationServiceKey";
    public string Category => CoreSettingsText.cMiscellaneous;
    public string Caption => CoreSettingsText.Label_AzureTranslationServiceKey;
    public string Description => CoreSettingsText.Description_AzureTranslationServiceKey;
    public override bool IsSecureSetting => true;
}

[SingleInstance]
public class TranslationServiceUrl : StringSetting<ISystemSettingsStore>
{
    public TranslationServiceUrl(ISystemSettingsStore store) : base(store) { }

    public override string Key => "TranslationServiceUrl";
    /// <summary>
    /// The default is a literal address written in code, not a text resource.
    /// </summary>
    protected override string DefaultValue => "https://api.cognitive.microsoft.com/sts/v1.0/issueToken";
}
