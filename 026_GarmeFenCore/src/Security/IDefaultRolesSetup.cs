/*
 * Creates an organization's default roles when needed, or resets them, each time guided by a
 * license wrapper.
 */
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Core.Security;

public interface IDefaultRolesSetup
{
	void CreateDefaultRolesIfNeeded(Organization organization, ILicenseWrapper licenseWrapper);

	void ResetDefaultRoles(Organization organization, ILicenseWrapper licenseWrapper);
}
