/*
 * Integer system setting for the data-source connection timeout. It is shown under data modelling,
 * defaults to 3600 and has a bounded range.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class DataSourceConnectionTimeoutSetting : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public DataSourceConnectionTimeoutSetting(ISystemSettingsStore store) : base(store) { }

    public override string Key => "DataSourceConnectionTimeout";
    protected override int DefaultValue => 3600;
    public override int Minimum => 1;
    /// <summary>
    /// Integer division gives 2147483. Multiplied by 1000 that is 2147483000, still below
    /// Int32.MaxValue, so scaling the maximum by 1000 does not overflow.
    /// </summary>
    public override int Maximum => Int32.MaxValue / 1000;
    public string Category => CoreSettingsText.DataModelling;
    public string Caption => CoreSettingsText.DataSourceConnectionTimeoutCaption;
    public string Description => CoreSettingsText.DataSourceConnectionTimeoutDescription;
}
