using System;

namespace GarmeFen.Core.Security;
/// <summary>
/// Serialized property used for PermissionAction enum ending fields
/// </summary>
public class TenantPermissionActionInfo : IPermissionActionInfo {
    /// <summary>
    /// Both localized strings are empty, so any text shown for tenant actions must come from
    /// elsewhere.
    /// </summary>
    public string LocalizedPermissionsName => string.Empty;
    public string LocalizedPermissionsDescription => string.Empty;
    public Type ActionsEnum => typeof( TenantPermissionAction );
}
