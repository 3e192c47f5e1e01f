using Pelvazo.Localization;

namespace GarmeFen.Core.Security;

/// <summary>
/// Actions on one resource (granted per resource and inherited down the folder tree), as the code checks them.
/// </summary>
[LocalizableEnum(typeof(SecurityText))]
public enum ResourcePermissionAction
{
	ConnectorTryImport,
	Create,
	Delete,
	Distribute,
	Edit,
	Explore,
	Manage,
	ManageResources,
	ManageSecurity,
	Save,
	View,
}
