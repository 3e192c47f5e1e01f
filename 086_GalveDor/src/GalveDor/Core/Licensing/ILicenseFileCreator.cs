/*
 * Turns a license object of any reference type into file bytes.
 */
namespace GalveDor.Core.Licensing
{
    public interface ILicenseFileCreator
    {
        byte[] Create<T>(T license) where T : class;
    }
}
