/*
 * String system setting paired by name with RestrictAdminAccessToLocal. It holds a single string
 * value rather than a StringListSetting, and has no display text.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class RestrictAdminAccessToLocalBypassList : StringSetting<ISystemSettingsStore>
{
    public RestrictAdminAccessToLocalBypassList(ISystemSettingsStore store) : base(store) { }

    public override string Key => "RestrictAdminAccessToLocalBypassList";
    protected override string DefaultValue => String.Empty;
}
