/*
 * Checks the signature of a package stream and reports the outcome as an IVerificationResult.
 */
using System.IO;

namespace Pelvazo.NuGet.Signing
{
    public interface IPackageVerifier
    {
        IVerificationResult Verify(Stream package);
    }
}
