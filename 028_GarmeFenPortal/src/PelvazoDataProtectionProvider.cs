using System;
using System.Data.SqlClient;
using System.Security.Cryptography;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using Pelvazo.Cryptography;
using Pelvazo.Cryptography.Bouncy;
using Pelvazo.Threading;

namespace GarmeFen.Portal
{
    /// <summary>
    /// Encrypts with the shared secure key once it can be read, otherwise with a random key held in
    /// memory by this instance.
    /// </summary>
    [SingleInstance(As = [typeof(IPelvazoDataProtectionProvider)])]
    public class PelvazoDataProtectionProvider : IPelvazoDataProtectionProvider
    {
        private readonly ISharedSecureKey _sharedSecureKey;
        private readonly Lazy<byte[]> _fallbackEncryptionKey;

        public PelvazoDataProtectionProvider(ISharedSecureKey sharedSecureKey)
        {
            _sharedSecureKey = sharedSecureKey;
            _fallbackEncryptionKey = new Lazy<byte[]>(GenerateFallbackKey);
        }

        // Not ideal but no easy way to construct one of these in an app.config registration
        public static IPelvazoDataProtectionProvider Instance { get; set; }

        public byte[] ProviderProtect(byte[] userData) => userData.Encrypt(EncryptionKey());

        public byte[] ProviderUnprotect(byte[] encryptedData) => encryptedData.Decrypt(EncryptionKey());

        /// <summary>
        /// Until the shared key exists, data is protected with the fallback key. Such data can't be
        /// read after a restart or by another process once the shared key is in use.
        /// </summary>
        private byte[] EncryptionKey() => 
            GetSharedKeySafe() ?? _fallbackEncryptionKey.Value;

        private byte[] GetSharedKeySafe()
        {
            // The shared key requires a DB check, and won't exist until we have a dataset
            // It is not a good idea to insert a key that caches will depend on _too_ early on,
            // so let's avoid using it until we really need it.
            try
            {
                return _sharedSecureKey.BinaryValue;
            }
            catch (SqlException) // We don't have a dataset yet
            {
                return null;
            }
        }

        private static byte[] GenerateFallbackKey()
        {
            // A 32-byte key drawn from a cryptographic random source. Lazy makes it once for the
            // provider's lifetime.
            var key = new byte[32];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(key);
            return key;
        }
    }

    /// <summary>
    /// Passes protect and unprotect calls to the static Instance, so Instance must be set before
    /// first use.
    /// </summary>
    public class PelvazoDataProtector : DataProtector
    {
        public PelvazoDataProtector(string applicationName, string primaryPurpose, string[] specificPurposes) 
            : base(applicationName, primaryPurpose, specificPurposes)
        {
        }

        /// <summary>
        /// Always false, so existing protected data is never reported as needing to be protected
        /// again.
        /// </summary>
        public override bool IsReprotectRequired(byte[] encryptedData) => false;

        protected override byte[] ProviderProtect(byte[] userData) =>
            PelvazoDataProtectionProvider.Instance.ProviderProtect(userData);

        protected override byte[] ProviderUnprotect(byte[] encryptedData) =>
            PelvazoDataProtectionProvider.Instance.ProviderUnprotect(encryptedData);
    }
}
