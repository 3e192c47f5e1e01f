/*
 * String system setting under the key "TenantId" with no default override. It carries category,
 * caption and description text.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class TenantId : StringSetting<ISystemSettingsStore>
{
    public TenantId(ISystemSettingsStore store) : base(store) { }

    public override string Key => "TenantId";
    public string Category => CoreSettingsText.cMiscellaneous;
    public string Caption => CoreSettingsText.pTenantId;
    public string Description => CoreSettingsText.pTenantId_Desc;
}
