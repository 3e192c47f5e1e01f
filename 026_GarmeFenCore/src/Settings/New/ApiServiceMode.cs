/*
 * Enum system setting that chooses an ApiServiceModeType. It is shown under the API service
 * category and marked as a debug setting.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class ApiServiceMode : EnumSetting<ISystemSettingsStore, ApiServiceModeType>, IVisibleSystemSetting
{
    public ApiServiceMode(ISystemSettingsStore store) : base(store) { }

    public override string Key => "ApiServiceMode";
    /// <summary>
    /// Production is the value this setting supplies as its default.
    /// </summary>
    protected override ApiServiceModeType DefaultValue => ApiServiceModeType.Production;
    public string Category => CoreSettingsText.cApiService;
    public string Caption => CoreSettingsText.pApiServiceMode;
    public string Description => CoreSettingsText.pApiServiceMode_Desc;
    /// <summary>
    /// The debug flag is set through the base-class override, not through the IVisibleSystemSetting
    /// members.
    /// </summary>
    public override bool IsDebugSetting => true;
}
