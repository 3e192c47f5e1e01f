/*
 * System setting holding the profiling timeout in seconds. It is stored in the system settings
 * store under the key ProfilingTimeoutInSeconds and is shown to users with a category, caption and
 * description.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;


namespace ObmeDor.Core.Relational.Profiling;


[SingleInstance]
public class ProfilingTimeoutInSecondsSetting : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
	public ProfilingTimeoutInSecondsSetting(ISystemSettingsStore store)
		: base(store)
	{
	}

	public override string Key => "ProfilingTimeoutInSeconds";

	/// <summary>
	/// Defaults to 20 seconds. Minimum and Maximum below declare the allowed range of 5 to 120.
	/// </summary>
	protected override int DefaultValue => 20;

	public override bool IsDebugSetting => false;

	public override int Minimum => 5;

	public override int Maximum => 120;
	public string Category => CoreSettingsText.cPerformance;
	public string Caption => ProfilingText.ProfilingTimeoutInSecondsCaption;
	public string Description => ProfilingText.ProfilingTimeoutInSecondsDescription;
}
