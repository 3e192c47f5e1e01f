using System.Security.Cryptography;

namespace Pelvazo.NuGet.Signing.Tests
{
    /// <summary>Key holder for the signer and the verifier; also linked into 020's tests.</summary>
    internal class Keys : IPackageSigningPrivateKeyProvider, IPackageSigningPublicKeyProvider
    {
        public byte[] PrivateKey { get; set; }
        public byte[] PublicKey { get; set; }
    }

    /// <summary>RSA signatures over CSP blobs: a signature service Mono can run (the product's ECDSA one needs Windows CNG).</summary>
    internal class RsaSignatureService : IDigitalSignatureService
    {
        public DigitalKey CreateKey()
        {
            using var rsa = new RSACryptoServiceProvider(1024);
            return new DigitalKey(rsa.ExportCspBlob(true), rsa.ExportCspBlob(false));
        }

        public byte[] Sign(byte[] data, byte[] privateKey)
        {
            using var rsa = new RSACryptoServiceProvider();
            rsa.ImportCspBlob(privateKey);
            return rsa.SignData(data, HashAlgorithmName.SHA384, RSASignaturePadding.Pkcs1);
        }

        public bool Verify(byte[] data, byte[] signature, byte[] publicKey)
        {
            using var rsa = new RSACryptoServiceProvider();
            rsa.ImportCspBlob(publicKey);
            return rsa.VerifyData(data, signature, HashAlgorithmName.SHA384, RSASignaturePadding.Pkcs1);
        }
    }
}
