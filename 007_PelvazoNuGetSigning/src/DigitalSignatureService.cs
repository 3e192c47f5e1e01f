/*
 * Creates ECDSA P-384 key pairs through CNG and signs or verifies data with them using SHA-384.
 * Keys travel as exported ECC private and public blobs. CreateKey exports both blobs from a fresh
 * CNG key, Sign imports the private blob and Verify imports the public blob, so each call builds
 * its own ECDsaCng from the bytes it is given.
 */
using System.Security.Cryptography;

namespace Pelvazo.NuGet.Signing
{
    public class DigitalSignatureService : IDigitalSignatureService
    {
        /// <summary>
        /// Plaintext export has to be allowed when the key is created, or exporting the private
        /// blob in CreateKey fails.
        /// </summary>
        private static readonly CngKeyCreationParameters CngKeyCreationParameters
            = new CngKeyCreationParameters
            {
                ExportPolicy = CngExportPolicies.AllowPlaintextExport
            };

        /// <summary>
        /// Holds the same export policy as a raw CNG property, for keys imported from a private
        /// blob; the value is the policy flags written as the bytes of an int.
        /// </summary>
        private static readonly CngProperty ExportPolicyAllowPlaintextExport
            = new CngProperty("Export Policy", System.BitConverter.GetBytes((int) CngExportPolicies.AllowPlaintextExport), CngPropertyOptions.None);

        public DigitalKey CreateKey()
        {
            var cngKey = CreateNewDsaKey();
            return new DigitalKey(GetPrivateBlob(cngKey), GetPublicBlob(cngKey));
        }

        /// <summary>
        /// A malformed private blob throws here, because unlike Verify nothing is caught.
        /// </summary>
        public byte[] Sign(byte[] data, byte[] privateKey)
        {
            using (var ecdsa = new ECDsaCng(ToPrivateKeyFromBlob(privateKey)))
                return ecdsa.SignData(data, HashAlgorithmName.SHA384);
        }

        /// <summary>
        /// Any failure, such as a malformed public blob or signature, yields false instead of an
        /// exception.
        /// </summary>
        public bool Verify(byte[] data, byte[] signature, byte[] publicKey)
        {
            try
            {
                using (var ecdsa = new ECDsaCng(ToPublicKeyFromBlob(publicKey)))
                    return ecdsa.VerifyData(data, signature, HashAlgorithmName.SHA384);
            }
            catch
            {
                return false;
            }
        }

        private static byte[] GetPrivateBlob(CngKey key) 
            => key.Export(CngKeyBlobFormat.EccPrivateBlob);

        private static byte[] GetPublicBlob(CngKey key) 
            => key.Export(CngKeyBlobFormat.EccPublicBlob);

        private static CngKey CreateNewDsaKey(string? name = null) 
            => CngKey.Create(CngAlgorithm.ECDsaP384, name, CngKeyCreationParameters);

        private static CngKey ToPrivateKeyFromBlob(byte[] privateBlob)
        {
            var cngKey = CngKey.Import(privateBlob, CngKeyBlobFormat.EccPrivateBlob);
            cngKey.SetProperty(ExportPolicyAllowPlaintextExport);
            return cngKey;
        }

        private static CngKey ToPublicKeyFromBlob(byte[] publicBlob)
            => CngKey.Import(publicBlob, CngKeyBlobFormat.EccPublicBlob);
    }
}
