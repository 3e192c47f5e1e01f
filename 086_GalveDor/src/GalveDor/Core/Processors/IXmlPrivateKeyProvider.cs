/*
 * Supplies a private key as an XML string; LicenseFileCreator passes the provider to the WAD
 * writer.
 */
namespace GalveDor.Core.Processors
{
    public interface IXmlPrivateKeyProvider
    {
        string GetXmlPrivateKey();
    }
}
