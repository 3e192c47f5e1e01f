namespace GarmeFen.Core.Settings.New;

/// <summary>
/// Package name for the tenant, falling back to "Pelvazo" when nothing is stored.
/// </summary>
[SingleInstance]
public class TenantPackage : StringSetting<ISystemSettingsStore>
{
    public TenantPackage(ISystemSettingsStore store) : base(store) { }
    
    public override string Key => "TenantPackage";

    protected override string DefaultValue => "Pelvazo";
}
