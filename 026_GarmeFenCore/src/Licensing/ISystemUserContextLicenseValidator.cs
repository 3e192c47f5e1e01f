/*
 * Checks whether a license is in its grace period, and whether it licenses a given access point.
 */
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Core.Licensing;

public interface ISystemUserContextLicenseValidator
{
    bool InGracePeriod(ILicenseWrapper licenseWrapper);
    bool IsLicensed(ILicenseWrapper licenseWrapper, IAccessPoint accessPoint);
}
