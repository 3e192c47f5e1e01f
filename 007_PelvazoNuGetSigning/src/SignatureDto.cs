/*
 * Models the JSON content of the signatures file: a hex signature over a list of entries, where
 * each entry pairs an archive entry name with its hex SHA-384 hash. Both constructors reject null
 * and non-hex strings, so a signatures file that fails these checks cannot be deserialized into an
 * object.
 */
using System;
using System.Linq;

namespace Pelvazo.NuGet.Signing
{
    public class SignatureDto
    {
        public SignatureDto(string signature, EntryDto[] entries)
        {
            // The null check sits inside the argument, so a null gives ArgumentNullException
            // before the hex check runs.
            ThrowIfNotBase16(signature ?? throw new ArgumentNullException(nameof(signature)));

            Signature = signature;
            // An empty entries array is accepted.
            Entries = entries ?? throw new ArgumentNullException(nameof(entries));
        }

        public string Signature { get; }
        public EntryDto[] Entries { get; }

        private static void ThrowIfNotBase16(string str)
        {
            bool IsBase16Char(char c)
            {
                var isDigit = c >= '0' && c <= '9';
                var isHexLetter = c >= 'a' && c <= 'f';
                return isDigit || isHexLetter;
            }

            // Lowercasing first lets upper-case A-F pass as well, so "0A" is checked as "0a". Any
            // other character, such as 'g' or a space, throws.
            if (!str.ToLower().All(IsBase16Char))
                throw new Exception("Expected base16 string");
        }
    }

    public class EntryDto
    {
        public EntryDto(string fullName, string sha384)
        {
            // Only the characters of the hash are checked, not its length.
            ThrowIfNotBase16(sha384 ?? throw new ArgumentNullException(nameof(sha384)));

            FullName = fullName ?? throw new ArgumentNullException(nameof(fullName));
            Sha384 = sha384;
        }

        public string FullName { get; }
        public string Sha384 { get; }

        private static void ThrowIfNotBase16(string str)
        {
            bool IsBase16Char(char c)
            {
                var isDigit = c >= '0' && c <= '9';
                var isHexLetter = c >= 'a' && c <= 'f';
                return isDigit || isHexLetter;
            }

            if (!str.ToLower().All(IsBase16Char))
                throw new Exception("Expected base16 string");
        }
    }
}
