/*
 * Shared single-instance string setting read from the system settings store under its own key.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class TenantName : StringSetting<ISystemSettingsStore>
{
    public TenantName(ISystemSettingsStore store) : base(store)
    {
    }

    public override string Key => "TenantTypedName";
}
