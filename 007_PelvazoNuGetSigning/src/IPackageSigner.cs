/*
 * Writes a signed copy of a package read from one stream into another stream.
 */
using System.IO;

namespace Pelvazo.NuGet.Signing
{
    public interface IPackageSigner
    {
        void Sign(Stream package, Stream destination);
    }
}
