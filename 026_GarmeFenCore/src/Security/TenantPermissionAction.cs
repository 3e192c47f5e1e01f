using Pelvazo.Localization;

namespace GarmeFen.Core.Security;

/// <summary>
/// Actions over the whole installation (the tenant), as the code checks them.
/// </summary>
[LocalizableEnum(typeof(SecurityText))]
public enum TenantPermissionAction
{
	AccessApplication,
	Read,
	AdvancedConfiguration,
	ConfigureSecurity,
	LicenseManagement,
	ManageLicenses,
	ModellingAdmin,
}
