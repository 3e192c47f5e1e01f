/*
 * Boolean system setting shown in the miscellaneous category, whose default follows the cloud
 * flag.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class AllowEmbeddingInIFrame : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public AllowEmbeddingInIFrame(ISystemSettingsStore store) : base(store) { }

    public override string Key => "AllowEmbeddingInIFrame";

    /// <summary>
    /// This is evaluated on each read of the default. A cloud deployment defaults to true and any
    /// other deployment to false.
    /// </summary>
    protected override bool DefaultValue => IsInCloudStaticSetting.Instance.Value;

    public string Category => CoreSettingsText.cMiscellaneous;
    public string Caption => CoreSettingsText.AllowEmbeddingInIFrameCaption;
    public string Description => CoreSettingsText.AllowEmbeddingInIFrameDescription;
}
