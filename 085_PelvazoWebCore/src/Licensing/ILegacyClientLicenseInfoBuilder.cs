/*
 * Declares the contract that turns an access point and a legacy license wrapper into client
 * license info.
 */
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;

namespace Pelvazo.Web.Core.Licensing
{
    public interface ILegacyClientLicenseInfoBuilder
    {
        ClientLicenseInfo Build(IAccessPoint accessPoint, LegacyLicenseWrapper licenseWrapper);
    }
}
