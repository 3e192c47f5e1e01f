/*
 * Contract for supplying a configured AES algorithm object instead of raw key bytes.
 */
using System.Security.Cryptography;

namespace Pelvazo.Cryptography
{
    public interface IAesKeyProvider
    {
        AesManaged Key { get; }
    }
}
