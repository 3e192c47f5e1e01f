/*
 * Settings page keys held as string constants, each equal to its own name through nameof, so
 * EditUserProfile holds "EditUserProfile". Because they are const, their values are copied into
 * calling assemblies at compile time. Renaming a constant changes its string, and other assemblies
 * see the new value only after they are recompiled.
 */
namespace GarmeFen.Portal.Controls.Settings;

public static class SettingsPages
{
	public const string EditUserProfile = nameof(EditUserProfile);
	public const string ManageUserProfiles = nameof(ManageUserProfiles);
	public const string RunAs = nameof(RunAs);
	public const string ManagePermissions = nameof(ManagePermissions);
	public const string ManageOrganizationRoles = nameof(ManageOrganizationRoles);
	public const string ManageLicenses = nameof(ManageLicenses);
	public const string DataLimits = nameof(DataLimits);
	public const string SystemSettings = nameof(SystemSettings);
	public const string ManageOrganizations = nameof(ManageOrganizations);
	public const string ManageBackgroundTasks = nameof(ManageBackgroundTasks);
	public const string ConfigureMapSettings = nameof(ConfigureMapSettings);
	public const string Diagnostics = nameof(Diagnostics);
	public const string ApplicationLog = nameof(ApplicationLog);
	public const string WebFarmManagement = nameof(WebFarmManagement);
	public const string TenantManagement = nameof(TenantManagement);
	public const string ConfigureSecuritySettings = nameof(ConfigureSecuritySettings);
	public const string Branding = nameof(Branding);
	public const string Database = nameof(Database);
	public const string ApiIntegration = nameof(ApiIntegration);
}
