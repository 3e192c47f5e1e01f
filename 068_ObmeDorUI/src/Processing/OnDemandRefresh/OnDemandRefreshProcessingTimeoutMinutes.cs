/*
 * Declares an integer system setting, listed under the performance category, that sets how many
 * minutes an on-demand refresh may run, with bounds of 1 to 60 and a default of 10.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing.OnDemandRefresh;

[SingleInstance]
public class OnDemandRefreshProcessingTimeoutMinutes(ISystemSettingsStore store) : IntegerSetting<ISystemSettingsStore>(store), IVisibleSystemSetting
{
    public override string Key => "OnDemandRefreshProcessingMinutes";
    public override int Minimum => 1;
    public override int Maximum => 60;
    protected override int DefaultValue => 10;
    public override bool IsDebugSetting => true;

    public string Category => CoreSettingsText.cPerformance;
    public string Caption => OnDemandRefreshText.ProcessingMinutesSettings_Caption;
    public string Description => OnDemandRefreshText.ProcessingMinutesSettings_Description;
}
