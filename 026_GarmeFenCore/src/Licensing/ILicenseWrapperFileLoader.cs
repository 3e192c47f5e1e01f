/*
 * Turns raw license bytes, the same form SetLicense accepts, into an ILicenseWrapper.
 */
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Core.Licensing;

public interface ILicenseWrapperFileLoader
{
    ILicenseWrapper LoadLicense(byte[] licenseWad);
}
