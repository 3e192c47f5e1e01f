/*
 * Signs and verifies zip packages by recording a SHA-384 hash for every entry in a JSON signatures
 * entry and signing the entry names together with their hashes. Sign hashes each source entry and
 * signs the serialized list through IDigitalSignatureService. It then copies all entries into a
 * new archive and appends the signatures entry last. Verify reads that entry back, checks the
 * signature over the same serialization, and then checks the entry count and the hash of each
 * entry. Both sides must build the signed bytes with SerializeEntriesForSigning in the same entry
 * order, and all hex conversion goes through FromBytes and ToBytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Pelvazo.NuGet.Signing
{
    /// <summary>
    /// Signs and verifies packages with a key passed on each call; PackageSigner and
    /// PackageVerifier supply those keys from providers.
    /// </summary>
    public interface IPackageSigning
    {
        IVerificationResult Verify(Stream package, byte[] publicKey);
        void Sign(Stream package, Stream destination, byte[] privateKey);
    }

    public class PackageSigning : IPackageSigning
    {
        private readonly IDigitalSignatureService _digitalSignatureService;

        public PackageSigning(IDigitalSignatureService digitalSignatureService)
            => _digitalSignatureService = digitalSignatureService;

        /// <summary>
        /// Names the entry that holds the SignatureDto JSON. This entry is left out of hashing and
        /// out of the signed entry count.
        /// </summary>
        public static readonly string SignatureFilename = ".signatures.json";

        public IVerificationResult Verify(Stream package, byte[] publicKey)
        {
            // leaveOpen is not set, so the ZipArchive disposes the package stream when it is done.
            using (var zipArchive = new ZipArchive(package, ZipArchiveMode.Read))
            using (var hasher = SHA384.Create())
            {
                var signaturesEntry = zipArchive.GetEntry(SignatureFilename);
                if(signaturesEntry is null)
                    return VerificationResult.NoSignatureFile;

                // Passing Open as a factory lets DeserializeSignedInput open and dispose the
                // stream inside its try block.
                var signature = DeserializeSignedInput(signaturesEntry.Open);
                if (signature is null)
                    return VerificationResult.SignatureInvalid;

                // The signature is checked first, so the entry names and hashes used below are the
                // ones that were signed.
                if(!VerifySignature(publicKey, signature))
                    return VerificationResult.SignatureInvalid;

                // The signatures entry is not in the list, hence the minus one. For example, three
                // files plus .signatures.json give Count 4, which requires exactly 3 signed
                // entries.
                if (signature.Entries.Length != zipArchive.Entries.Count - 1)
                    return VerificationResult.UnexpectedEntry;

                return AllEntriesHaveValidHashes(zipArchive, signature, hasher) 
                    ? VerificationResult.Ok 
                    : VerificationResult.EntryModified;
            }
        }

        /// <summary>
        /// Returns null for unreadable or non-JSON content, for JSON null, and for JSON that the
        /// SignatureDto constructor rejects, such as non-hex strings. Verify reports all of these
        /// as SignatureInvalid.
        /// </summary>
        private static SignatureDto? DeserializeSignedInput(Func<Stream> contentFactory)
        {
            try
            {
                using (var contentStream = contentFactory())
                using (var reader = new StreamReader(contentStream))
                    return JsonConvert.DeserializeObject<SignatureDto>(reader.ReadToEnd());
            }
            catch (Exception)
            {
                return null;
            }
        }

        private bool VerifySignature(byte[] publicKey, SignatureDto signatures)
        {
            // Rebuilds the exact bytes that Sign signed from the stored entries, in their stored
            // order.
            var toBeVerified = SerializeEntriesForSigning(signatures.Entries);
            return _digitalSignatureService.Verify(toBeVerified.ToArray(), ToBytes(signatures.Signature), publicKey);
        }

        /// <summary>
        /// Duplicate entry names in the signatures file make ToDictionary throw ArgumentException,
        /// and that exception propagates out of Verify.
        /// </summary>
        private static Dictionary<string, string> FullnameToHashLookup(SignatureDto signatures)
            => signatures.Entries.ToDictionary(entry => entry.FullName, entry => entry.Sha384);

        private static bool AllEntriesHaveValidHashes(ZipArchive zipArchive, SignatureDto signatures, SHA384 hasher)
        {
            var filenameToHash = FullnameToHashLookup(signatures);

            return zipArchive.Entries
                .Where(e => e.FullName != SignatureFilename)
                .All(e =>
                {
                    // An archive entry that is not in the signed list fails the check even when
                    // the entry count matched.
                    if (!filenameToHash.TryGetValue(e.FullName, out var expectedHash))
                        return false;

                    var hash = hasher.ComputeHash(e.Open());
                    // An expectedHash of 96 hex characters decodes to 48 bytes, the SHA-384
                    // length. ConstantTimeEqual throws if the two lengths differ.
                    return ConstantTimeEqual(ToBytes(expectedHash), hash);
                });
        }

        public void Sign(Stream package, Stream destination, byte[] privateKey)
        {
            // Both archives dispose their streams when done, so the package and destination
            // streams are closed after signing.
            using (var zipArchive = new ZipArchive(package, ZipArchiveMode.Read))
            using (var signedPackageZipArchive = new ZipArchive(destination, ZipArchiveMode.Create, leaveOpen: false))
            using (var hasher = SHA384.Create())
            {
                // Without this check, the copy below would carry over the old signatures entry and
                // a second one would be appended.
                if(zipArchive.GetEntry(SignatureFilename) != null)
                    throw new PackageAlreadySignedException();

                // Hashes are taken from the source before copying, so the signed list follows the
                // source entries in archive order.
                var entries = CreateEntries(zipArchive, hasher);
                var signature = _digitalSignatureService.Sign(SerializeEntriesForSigning(entries), privateKey);

                CopyAllEntriesFromSource(zipArchive, signedPackageZipArchive);
                // The signatures entry is written after the copies, so it is the last entry and
                // the only one not in the signed list.
                WriteSignaturesToArchive(signature, entries, signedPackageZipArchive);
            }
        }

        /// <summary>
        /// Builds one EntryDto per source entry, in archive order, with the hash written as 96
        /// lowercase hex characters. A single hasher is reused, which works because ComputeHash
        /// finishes each hash before it returns.
        /// </summary>
        private static EntryDto[] CreateEntries(ZipArchive sourceArchive, SHA384 hasher)
        {
            return sourceArchive.Entries
                .Select(e =>
                {
                    using (var entryStream = e.Open())
                        return new EntryDto(e.FullName, FromBytes(hasher.ComputeHash(entryStream)));
                })
                .ToArray();
        }

        /// <summary>
        /// For each entry, appends the UTF-8 bytes of its name followed by its 48 raw hash bytes,
        /// with no separator or length prefix. For example, an entry "a.txt" contributes 5 + 48 =
        /// 53 bytes. The result depends on entry order.
        /// </summary>
        private static byte[] SerializeEntriesForSigning(EntryDto[] entries)
        {
            return entries
                .SelectMany(entry => Encoding.UTF8.GetBytes(entry.FullName).Concat(ToBytes(entry.Sha384)))
                .ToArray();
        }

        private static void CopyAllEntriesFromSource(ZipArchive sourceArchive, ZipArchive destinationArchive)
        {
            foreach (var entry in sourceArchive.Entries)
            {
                // Only the name and the content are copied; CreateEntry gives the new entry
                // default compression and metadata.
                var destinationEntry = destinationArchive.CreateEntry(entry.FullName);
                using (var source = entry.Open())
                using (var destination = destinationEntry.Open())
                    source.CopyTo(destination);
            }
        }

        private static void WriteSignaturesToArchive(byte[] signature, EntryDto[] entries, ZipArchive destinationArchive)
        {
            // The SignatureDto constructor checks again that the signature and every hash are hex
            // before anything is written.
            var entry = new SignatureDto(FromBytes(signature), entries);

            var serialized = JsonConvert.SerializeObject(entry);
            // Disposing the StreamWriter closes the entry stream, which finishes the entry before
            // the archive is disposed.
            using (var writer = new StreamWriter(destinationArchive.CreateEntry(SignatureFilename).Open()))
                writer.Write(serialized);
        }

        /// <summary>
        /// Writes each byte as two lowercase hex digits, so {0x0A, 0xFF} gives "0aff" and a 48-byte
        /// hash gives 96 characters.
        /// </summary>
        private static string FromBytes(byte[] ba)
        {
            var hex = new StringBuilder(ba.Length * 2);
            foreach (var b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Reverses FromBytes by parsing each pair of characters as base 16, so "0aff" gives {0x0A,
        /// 0xFF}. The result holds len / 2 bytes.
        /// </summary>
        private static byte[] ToBytes(string hex)
        {
            var len = hex.Length;
            var ba = new byte[len / 2];
            for (int i = 0; i < len; i += 2)
                ba[i >> 1] = Convert.ToByte(hex.Substring(i, 2), 16);
            return ba;
        }

        /// <summary>
        /// ORs together the XOR of every byte pair instead of returning at the first difference, so
        /// the loop time does not depend on where the bytes differ. NoOptimization turns off JIT
        /// optimization for this method. For example, {1,2} against {1,3} gives 0 | 1 = 1, so the
        /// result is false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
        private static bool ConstantTimeEqual(byte[] x, byte[] y)
        {
            var length = x.Length;
            if (length != y.Length) throw new ArgumentException("x.Length must equal y.Length");

            var differentBits = 0;
            for (var i = 0; i < length; i++)
                differentBits |= x[i] ^ y[i];

            return differentBits == 0;
        }
    }

    /// <summary>
    /// Thrown by Sign when the source archive already contains the signatures entry.
    /// </summary>
    public class PackageAlreadySignedException : Exception
    {
    }
}
