using Pelvazo.Localization;

namespace GarmeFen.Core.Security;

/// <summary>
/// Actions which can be performed globally (not scoped to a single organization).
/// </summary>
[LocalizableEnum(typeof(SecurityText))]
public enum GlobalPermissionAction
{
	/// <summary>
	/// Not scoped to any organization.
	/// </summary>
	ConfigureSiteSettings,
	ManageOrganizations,
	ManageSecurity,
	// Named by 028's Main.aspx purge-deleted debug item; ReadAllGroups reads the groups and roles of every organization.
	EditAllFoldersDeletedResources,
	ReadAllGroups,
	// Branding and theming of the site (SecurityText carries its name and description).
	Customization,
	// Named by 028's user profiles panel: may list the profiles of users outside the current organization.
	EditUsers,
}
