using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New;

/// <summary>
/// How many days the log of long-running cube queries is kept (030's PersistenceCleaner deletes
/// older records; 0 or less keeps them all). Not shown on the settings screen; the default is 30
/// days with a floor of 0, as the task log's.
/// </summary>
[SingleInstance]
public class LongRunningCubeQueryAgeDays : IntegerSetting<ISystemSettingsStore>
{
    public LongRunningCubeQueryAgeDays(ISystemSettingsStore store) : base(store) { }

    public override string Key => "LongRunningCubeQueryAgeDays";

    protected override int DefaultValue => 30;
    public override int Minimum => 0;
}
