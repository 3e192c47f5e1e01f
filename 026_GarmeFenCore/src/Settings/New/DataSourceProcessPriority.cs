/*
 * Enum system setting that chooses a ProcessPrioritySetting for data-source processing, shown
 * under the performance category.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class DataSourceProcessPriority : EnumSetting<ISystemSettingsStore, ProcessPrioritySetting>, IVisibleSystemSetting
{
    public DataSourceProcessPriority(ISystemSettingsStore store) : base(store) { }

    public override string Key => "DataSourceProcessPriority";

    public string Category => CoreSettingsText.cPerformance;
    public string Caption => CoreSettingsText.pDataSourceProcessPriority;
    public string Description => CoreSettingsText.pDataSourceProcessPriority_Desc;
    /// <summary>
    /// BelowNormal is the value this setting supplies as its default. The setting is not left at
    /// the enum's first member.
    /// </summary>
    protected override ProcessPrioritySetting DefaultValue => ProcessPrioritySetting.BelowNormal;
}
