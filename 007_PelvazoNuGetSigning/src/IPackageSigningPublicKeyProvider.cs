/*
 * Supplies the public key blob that PackageVerifier checks package signatures against.
 */
namespace Pelvazo.NuGet.Signing
{
    public interface IPackageSigningPublicKeyProvider
    {
        byte[] PublicKey { get; }
    }
}
