using Pelvazo.Localization;

namespace GarmeFen.Core.Security;

/// <summary>
/// Actions a partner may perform on the organizations it manages.
/// </summary>
[LocalizableEnum(typeof(SecurityText))]
public enum PartnerPermissionAction
{
	AddOrganization,
	DesignAccess,
	EnableEditingSolution,
	ReadOnly,
}
