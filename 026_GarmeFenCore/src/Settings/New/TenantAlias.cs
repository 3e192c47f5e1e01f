/*
 * String system setting whose stored key, "TenantTypedName", differs from the class name.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class TenantAlias : StringSetting<ISystemSettingsStore>
{
    public TenantAlias(ISystemSettingsStore store) : base(store) { }

    public override string Key => "TenantTypedName";
}
