/*
 * Boolean system setting, not part of the visible list, that explicitly defaults to false.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class RestrictAdminAccessToLocal : BooleanSetting<ISystemSettingsStore>
{
    public RestrictAdminAccessToLocal(ISystemSettingsStore store) : base(store) { }

    public override string Key => "RestrictAdminAccessToLocal";
    protected override bool DefaultValue => false;
}
