/*
 * Sets the contract for creating keys and for signing and verifying raw byte arrays with key
 * blobs.
 */
namespace Pelvazo.NuGet.Signing
{
    public interface IDigitalSignatureService
    {
        DigitalKey CreateKey();
        byte[] Sign(byte[] data, byte[] privateKey);
        bool Verify(byte[] data, byte[] signature, byte[] publicKey);
    }
}
