/*
 * Visible string system setting for a profiler path. It is marked as a debug setting, shown under
 * miscellaneous, and overrides no default.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class ProfilerPath : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public ProfilerPath(ISystemSettingsStore store) : base(store) { }

    public override string Key => "ProfilerPath";
    public string Category => CoreSettingsText.cMiscellaneous;
    public string Caption => CoreSettingsText.pProfilerPath;
    public string Description => CoreSettingsText.pProfilerPath_Desc;
    public override bool IsDebugSetting => true;
}
