/*
 * Supplies the private key blob that PackageSigner passes to each signing call.
 */
namespace Pelvazo.NuGet.Signing
{
    public interface IPackageSigningPrivateKeyProvider
    {
        byte[] PrivateKey { get; }
    }
}
