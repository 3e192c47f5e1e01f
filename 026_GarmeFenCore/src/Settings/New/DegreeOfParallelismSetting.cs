/*
 * Integer system setting for the degree of parallelism. It is bounded by 1 and the processor
 * count, marked as debug and hidden in cloud.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class DegreeOfParallelismSetting : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public DegreeOfParallelismSetting(ISystemSettingsStore store) : base(store) { }

    public override string Key => "DegreesOfParallelism";

    /// <summary>
    /// Outside the cloud the default is the processor count. In the cloud it is half, rounded down:
    /// 8 gives 4 and 3 gives 1. One processor stays at 1, because 1 / 2 would give 0, which is
    /// below Minimum.
    /// </summary>
    protected override int DefaultValue => 
		(!IsInCloudStaticSetting.Instance.Value || System.Environment.ProcessorCount == 1) ? Environment.ProcessorCount : (Environment.ProcessorCount / 2);
	
    public override int Minimum => 1;
    public override int Maximum => Environment.ProcessorCount;
    public override bool IsDebugSetting => true;
    public override bool HideInCloud => true;

    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.DegreeOfParallelismCaption;
    public string Description => CoreSettingsText.DegreeOfParallelismDescription;
}
