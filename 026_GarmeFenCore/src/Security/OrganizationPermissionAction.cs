/*
 * Lists the organization-scoped permission actions, with captions localized through SecurityText.
 * Members take implicit values from zero in declaration order, so inserting one in the middle
 * renumbers every member after it.
 */
using Pelvazo.Localization;

namespace GarmeFen.Core.Security;

/// <summary>
/// Actions scoped to one organization, as the code checks them.
/// </summary>
[LocalizableEnum(typeof(SecurityText))]
public enum OrganizationPermissionAction
{
	AccessGarmeFen,
	AccessMyOrg,
	Admin,
	Administer,
	Administration,
	AllowRenderingDocuments,
	AllowRenderingSpreadsheets,
	AuditRead,
	BackgroundTasks,
	Distribute,
	DistributeSpreadsheets,
	Explore,
	Export,
	ImpersonateUser,
	ImportExport,
	LicenseSolution,
	Manage,
	ManageAccess,
	ManageBackgroundTasks,
	ManageDataAccess,
	ManageDataGateways,
	ManageSecurity,
	MapConfiguration,
	ResourceManagement,
	UserAdmin,
	ViewDownloadExportWorkbook,
	ViewResourceManager,
}
