/*
 * Two integer debug settings under the performance category, each a threshold for a warning in the
 * application log, with literal English text. Neither overrides Maximum, so the upper bounds come
 * from IntegerSetting.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class QueuedBackgroundTaskWarningThreshold : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public QueuedBackgroundTaskWarningThreshold(ISystemSettingsStore store) : base(store) { }

    public override string Key => "QueuedBackgroundTaskWarningThreshold";
    /// <summary>
    /// The default is 5 and the Minimum is 1, so this floor sits above zero.
    /// </summary>
    protected override int DefaultValue => 5;
    public override int Minimum => 1;
    public override bool IsDebugSetting => true;
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => "Queued Background Tasks Warning Threshold";
    public string Description => "Threshold for queued background tasks that triggers warning message in application log";
}

[SingleInstance]
public class MemoryUsageWarningThresholdMB : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public MemoryUsageWarningThresholdMB(ISystemSettingsStore store) : base(store) { }

    public override string Key => "MemoryUsageWarningThresholdMB";
    /// <summary>
    /// The default is 2500, in megabytes as the name and caption state. A Minimum of 0 allows zero
    /// here, unlike the queued-task threshold.
    /// </summary>
    protected override int DefaultValue => 2500;
    public override int Minimum => 0;
    public override bool IsDebugSetting => true;
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => "Memory Usage Warning Threshold (MB)";
    public string Description => "Threshold for application pool memory usage that triggers warning message in application log";
}
