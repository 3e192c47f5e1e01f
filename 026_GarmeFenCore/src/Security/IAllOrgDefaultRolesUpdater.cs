/*
 * Updates default roles, guided by the given license wrapper.
 */
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Core.Security;

public interface IAllOrgDefaultRolesUpdater
{
	void UpdateDefaultRoles(ILicenseWrapper licenseWrapper);
}
