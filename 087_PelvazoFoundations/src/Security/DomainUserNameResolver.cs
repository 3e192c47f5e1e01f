using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Pelvazo.Security
{
    public interface IDomainUserNameResolver
    {
        /// <summary>DOMAIN\user for a name of the form user@domain.com, or null when it can't be resolved.</summary>
        string ResolveFromUpnFormat(string userPrincipalName);
    }

    /// <summary>Asks Windows (the directory) for the DOMAIN\user name of a user principal name.</summary>
    public class DomainUserNameResolver : IDomainUserNameResolver
    {
        private const int NameUserPrincipal = 8;
        private const int NameSamCompatible = 2;

        public string ResolveFromUpnFormat(string userPrincipalName)
        {
            // A string without @ never reaches the native call; for example, "jsmith" alone gives
            // null at once.
            if (string.IsNullOrEmpty(userPrincipalName) || userPrincipalName.IndexOf('@') < 0)
                return null;
            try
            {
                // size counts characters, and TranslateName overwrites it with the length it
                // needs.
                var size = 256;
                var result = new StringBuilder(size);
                if (!NativeMethods.TranslateName(userPrincipalName, NameUserPrincipal, NameSamCompatible, result, ref size))
                {
                    // A failure that reports a size no larger than the buffer is not a too-small
                    // buffer, so null is returned. Otherwise there is exactly one retry with the
                    // reported size; for example, 256 becomes 300 when the name needs 300
                    // characters.
                    if (size <= result.Capacity) return null;
                    result = new StringBuilder(size);
                    if (!NativeMethods.TranslateName(userPrincipalName, NameUserPrincipal, NameSamCompatible, result, ref size))
                        return null;
                }
                return result.ToString();
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                // Where secur32 or its entry point cannot be loaded, the result is null, the same
                // as for a name that cannot be resolved.
                return null;
            }
        }

        private static class NativeMethods
        {
            [DllImport("secur32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
            public static extern bool TranslateName(string accountName, int accountNameFormat, int desiredNameFormat, StringBuilder translatedName, ref int size);
        }
    }
}
