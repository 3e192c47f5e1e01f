/*
 * Keeps a password key in a SecureString and gives it back as a plain string on each PasswordKey
 * read, converting it through an unmanaged buffer that is zeroed afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Pelvazo.Cryptography
{
    public class BasicKeyProvider : IKeyProvider
    {
        private readonly SecureString _key;

        private static string ConvertToUnsecureString(SecureString secureString)
        {
            if (secureString == null) { throw new ArgumentNullException("secureString"); }
            var unmanagedString = IntPtr.Zero;
            try
            {
                // The finally block zeroes and frees the unmanaged copy whether or not building
                // the managed string succeeds.
                unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                return Marshal.PtrToStringUni(unmanagedString);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }
        }

        private static SecureString ConvertToSecureString(string unsecureString)
        {
            // A null, empty or whitespace key leaves the field null, so every later PasswordKey
            // read throws ArgumentNullException.
            if (string.IsNullOrWhiteSpace(unsecureString))
                return null;

            var secure = new SecureString();
            foreach (var c in unsecureString.ToCharArray())
            {
                secure.AppendChar(c);
            }
            return secure;
        }

        public BasicKeyProvider(string key)
        {
            _key = ConvertToSecureString(key);
        }

        public string PasswordKey => ConvertToUnsecureString(_key);
    }
}
