/*
 * Secure string system setting that holds the data-source password. It has no display text and no
 * default override.
 */
namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class DataSourcePassword : StringSetting<ISystemSettingsStore>
    {
        public DataSourcePassword(ISystemSettingsStore store) : base(store) { }

        public override string Key => "DataSourcePassword";
        public override bool IsSecureSetting => true;
    }
}
