/*
 * Holds a key pair as the two exported blob byte arrays that DigitalSignatureService produces and
 * consumes.
 */
namespace Pelvazo.NuGet.Signing
{
    public class DigitalKey
    {
        /// <summary>
        /// The arrays are stored as given, not copied, so later changes by the caller show through.
        /// </summary>
        public DigitalKey(byte[] privateKey, byte[] publicKey)
        {
            PrivateKey = privateKey;
            PublicKey = publicKey;
        }

        public byte[] PrivateKey { get; }
        public byte[] PublicKey { get; }
    }
}
