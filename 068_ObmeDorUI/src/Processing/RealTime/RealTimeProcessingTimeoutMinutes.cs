/*
 * An integer system setting for real-time processing, saved under its key in the system settings
 * store. Values are bounded from 1 to 60 with a default of 10. It is shown to users as a debug
 * setting in the performance category.
 */
using Autofac.AttributeExtensions;

using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.Processing.RealTime;

/// <summary>
/// Registered as a single shared instance in the Autofac container.
/// </summary>
[SingleInstance]
public class RealTimeProcessingTimeoutMinutes : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
  public RealTimeProcessingTimeoutMinutes(ISystemSettingsStore store)
    : base(store)
  {
  }

  public override string Key => "RealTimeProcessingMinutes";
  public override int Minimum => 1;
  public override int Maximum => 60;
  protected override int DefaultValue => 10;

  public override bool IsDebugSetting => true;
  public string Category => CoreSettingsText.cPerformance;

  public string Caption => RealTimeText.ProcessingMinutesSettings_Caption;
  public string Description => RealTimeText.ProcessingMinutesSettings_Description;
}
