/*
 * Plain string system setting for the data-source user name. Unlike the password setting, it is
 * not marked secure.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class DataSourceUserName : StringSetting<ISystemSettingsStore>
{
    public DataSourceUserName(ISystemSettingsStore store) : base(store) { }

    public override string Key => "DataSourceUserName";
}
