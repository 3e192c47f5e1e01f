/*
 * Reads raw license bytes through the underlying file loader and wraps the result in the wrapper
 * that matches its format, so callers see one interface for both legacy and new licenses. It is
 * registered as a single instance.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Licensing;
using GalveDor.Core.Licensing;
using LegacyLicense = GalveDor.Core.Licensing.IPelvazoLicense;
using LicenseZac1 = GalveDor.Core.Licensing.New.ILicense;

namespace GarmeFen.Core.Licensing
{
    [SingleInstance(As = [typeof(ISwitchingLicenseFileLoader)])]
    public class SwitchingLicenseFileLoader : ISwitchingLicenseFileLoader
    {
        private readonly ILicenseFileLoader _licenseFileLoader;

        public SwitchingLicenseFileLoader(ILicenseFileLoader licenseFileLoader)
        {
            _licenseFileLoader = licenseFileLoader;
        }

        public ILicenseWrapper LoadLicense(byte[] licenseWad)
        {
            var license = _licenseFileLoader.LoadLicense(licenseWad);

            // Legacy is tested first, so a loaded object that matches both types is wrapped as
            // legacy. A null result matches neither case and lands in the default throw.
            switch (license)
            {
                case LegacyLicense legacyLicense:
                    return new LegacyLicenseWrapper(legacyLicense);
                case LicenseZac1 licenseZac1:
                    return new LicenseWrapper(licenseZac1);

                default:
                    throw new InvalidOperationException("Unsupported license type");
            }
        }
    }

    public interface ISwitchingLicenseFileLoader
    {
        ILicenseWrapper LoadLicense(byte[] licenseWad);
    }
}
