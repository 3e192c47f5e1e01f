/*
 * Turns license file bytes back into a license object, returned untyped.
 */
namespace GalveDor.Core.Licensing
{
    public interface ILicenseFileLoader
    {
        object LoadLicense(byte[] licenseWad);
    }
}
