/*
 * Signs packages with a fixed private key: it reads the key from the provider on each call and
 * passes it, with both streams, to IPackageSigning.Sign.
 */
using System.IO;

namespace Pelvazo.NuGet.Signing
{
    public class PackageSigner : IPackageSigner
    {
        private readonly IPackageSigning _packageSigning;
        private readonly IPackageSigningPrivateKeyProvider _privateKeyProvider;

        public PackageSigner(IPackageSigning packageSigning, IPackageSigningPrivateKeyProvider privateKeyProvider)
        {
            _packageSigning = packageSigning;
            _privateKeyProvider = privateKeyProvider;
        }

        /// <summary>
        /// PackageSigning.Sign disposes both streams, so callers cannot reuse them afterwards.
        /// </summary>
        public void Sign(Stream package, Stream destination)
            => _packageSigning.Sign(package, destination, _privateKeyProvider.PrivateKey);
    }
}
