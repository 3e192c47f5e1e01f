/*
 * Updates no roles: the license passed in is ignored.
 */
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Core.Security
{
    public class NullAllOrgDefaultRolesUpdater : IAllOrgDefaultRolesUpdater
    {
        public void UpdateDefaultRoles(ILicenseWrapper licenseWrapper)
        {
        }
    }
}
