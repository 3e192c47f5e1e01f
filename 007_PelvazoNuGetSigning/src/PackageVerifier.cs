/*
 * Verifies packages against a fixed public key. It reads the key from the provider on each call
 * and hands both the check and its result to IPackageSigning.Verify.
 */
using System.IO;

namespace Pelvazo.NuGet.Signing
{
    public class PackageVerifier : IPackageVerifier
    {
        private readonly IPackageSigning _packageSigning;
        private readonly IPackageSigningPublicKeyProvider _publicKeyProvider;

        public PackageVerifier(IPackageSigning packageSigning, IPackageSigningPublicKeyProvider publicKeyProvider)
        {
            _packageSigning = packageSigning;
            _publicKeyProvider = publicKeyProvider;
        }

        /// <summary>
        /// The ZipArchive that PackageSigning.Verify opens disposes the package stream.
        /// </summary>
        public IVerificationResult Verify(Stream package)
            => _packageSigning.Verify(package, _publicKeyProvider.PublicKey);
    }
}
