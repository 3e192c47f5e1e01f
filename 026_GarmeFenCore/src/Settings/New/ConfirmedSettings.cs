/*
 * List-of-strings system setting under the key "ConfirmedSettings", with no default override and
 * no display text.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class ConfirmedSettings : StringListSetting<ISystemSettingsStore>
{
    public ConfirmedSettings(ISystemSettingsStore store) : base(store) { }

    public override string Key => "ConfirmedSettings";
}
