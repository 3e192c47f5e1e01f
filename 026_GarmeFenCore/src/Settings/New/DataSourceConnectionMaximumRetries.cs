/*
 * Integer system setting for the data-source connection retry count. It is shown under data
 * modelling, defaults to 10 and has a floor of 1.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class DataSourceConnectionMaximumRetries : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
{
    public DataSourceConnectionMaximumRetries(ISystemSettingsStore store) : base(store) { }

    /// <summary>
    /// The stored key differs from the class name. Changing it would point reads at a new key and
    /// leave existing stored values behind.
    /// </summary>
    public override string Key => "DataSourceConnectionRetries";
    protected override int DefaultValue => 10;
    /// <summary>
    /// No Maximum is overridden, so the upper bound comes from IntegerSetting.
    /// </summary>
    public override int Minimum => 1;
    public string Category => CoreSettingsText.DataModelling;
    public string Caption => CoreSettingsText.DataSourceConnectionMaximumRetriesCaption;
    public string Description => CoreSettingsText.DataSourceConnectionMaximumRetriesDescription;
}
