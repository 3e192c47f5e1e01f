/*
 * Chooses the client license info builder from the runtime type of the license wrapper. Legacy
 * wrappers go to the legacy builder and LicenseWrapper instances go to the other builder. Any
 * other wrapper type yields null, so callers must handle a null result.
 */
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;

namespace Pelvazo.Web.Core.Licensing
{
    public class SwitchingClientLicenseInfoBuilder : IClientLicenseInfoBuilder
    {
        private readonly ILegacyClientLicenseInfoBuilder _legacyClientLicenseInfoBuilder;
        private readonly ClientLicenseInfoBuilder _licenseInfoBuilder;

        public SwitchingClientLicenseInfoBuilder(ILegacyClientLicenseInfoBuilder legacyClientLicenseInfoBuilder,
            ClientLicenseInfoBuilder licenseInfoBuilder)
        {
            _legacyClientLicenseInfoBuilder = legacyClientLicenseInfoBuilder;
            _licenseInfoBuilder = licenseInfoBuilder;
        }

        public ClientLicenseInfo Build(IAccessPoint accessPoint, ILicenseWrapper licenseWrapper)
        {
            switch (licenseWrapper)
            {
                // Cases are matched top to bottom, so the legacy type is checked before
                // LicenseWrapper.
                case LegacyLicenseWrapper legacyLicenseWrapper:
                    return _legacyClientLicenseInfoBuilder.Build(accessPoint, legacyLicenseWrapper);
                case LicenseWrapper licenseWrapper2:
                    return _licenseInfoBuilder.Build(accessPoint, licenseWrapper2);
                default:
                    return null;
            }
        }
    }
}
