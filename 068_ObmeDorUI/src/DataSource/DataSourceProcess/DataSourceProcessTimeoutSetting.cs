/*
 * Declares an integer system setting for the data source process timeout, held in the injected
 * system settings store and shown to users with localized category, caption and description text.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.DataSource.DataSourceProcess;

/// <summary>
/// Autofac resolves one shared instance of this setting per container.
/// </summary>
[SingleInstance]
public class DataSourceProcessTimeoutSetting(ISystemSettingsStore store) : IntegerSetting<ISystemSettingsStore>(store), IVisibleSystemSetting
{
    public override string Key => "DataSourceProcessTimeout";
    protected override int DefaultValue => 60;
    public override int Minimum => 1;
    public string Category => DataModellingSettingsText.DataModelling;
    public string Caption => DataModellingSettingsText.DataSourceProcessTimeoutCaption;
    public string Description => DataModellingSettingsText.DataSourceProcessTimeoutDescription;
}
