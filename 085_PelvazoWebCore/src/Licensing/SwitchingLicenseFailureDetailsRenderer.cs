/*
 * Chooses how to render a license failure message from the wrapper's runtime type. Legacy wrappers
 * are delegated to the legacy renderer and LicenseWrapper instances to the other renderer. The
 * attribute registers one shared instance exposed as ILicenseFailureDetailsRenderer.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Licensing.LicenseRestrictions;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Licensing
{
    [SingleInstance(As = new[] { typeof(ILicenseFailureDetailsRenderer) })]
    public class SwitchingLicenseFailureDetailsRenderer : ILicenseFailureDetailsRenderer
    {
        private readonly LegacyLicenseFailureDetailsRenderer _legacyLegacyRenderer;
        private readonly LicenseFailureDetailsRenderer _licenseFailureDetailsRenderer;

        public SwitchingLicenseFailureDetailsRenderer(
            LegacyLicenseFailureDetailsRenderer legacyLegacyRenderer,
            LicenseFailureDetailsRenderer licenseFailureDetailsRenderer)
        {
            _legacyLegacyRenderer = legacyLegacyRenderer;
            _licenseFailureDetailsRenderer = licenseFailureDetailsRenderer;
        }

        public string BuildDetailedFailureMessage(ILicenseWrapper licenseWrapper, IAccessPoint accessPoint)
        {
            switch (licenseWrapper)
            {
                // Matching runs top to bottom, so an AlwaysLicensedLicense gets an empty message
                // before any later case is tried. An unrecognised wrapper type returns null rather
                // than an empty string.
                case AlwaysLicensedLicense _:
                    return string.Empty;
                case LegacyLicenseWrapper legacyLicenseWrapper:
                    return _legacyLegacyRenderer.BuildDetailedFailureMessage(legacyLicenseWrapper, accessPoint);
                case LicenseWrapper licenseWrapper2:
                    return _licenseFailureDetailsRenderer.BuildDetailedFailureMessage(licenseWrapper2, accessPoint);
                default:
                    return null;
            }
        }
    }
}
