using GarmeFen.Core.Security;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// A setting of the tenant that only users holding its control right (a tenant permission) may see and change;
    /// none when anyone with the settings page may.
    /// </summary>
    public abstract class CommonTenantSettingKind
    {
        public abstract TenantPermissionAction? ControlRight { get; }
    }
}
