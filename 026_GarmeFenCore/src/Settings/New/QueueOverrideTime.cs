/*
 * Visible, debug TimeSpan system setting under the performance category, defaulting to two hours.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class QueueOverrideTime : TimeSpanSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public QueueOverrideTime(ISystemSettingsStore store) : base(store) { }

    public override string Key => "QueueOverrideTime";
    protected override TimeSpan DefaultValue => TimeSpan.FromHours(2);
    /// <summary>
    /// With Minimum at zero and Maximum at TimeSpan.MaxValue, any non-negative span is in range,
    /// and any negative span falls below Minimum.
    /// </summary>
    public override TimeSpan Minimum => TimeSpan.Zero;
    public override TimeSpan Maximum => TimeSpan.MaxValue;
    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pQueueOverrideTime;
    public string Description => CoreSettingsText.pQueueOverrideTime_Desc;
    public override bool IsDebugSetting => true;
}
