// Stand-in for the Owin.Security.AesDataProtectorProvider package (not served), written from the callers: data
// protected under a shared key, so that every server (and every restart) holding the key reads what another
// protected. The key is stretched by SHA-512 into an AES-256 key and an HMAC-SHA256 signing key; the purposes of
// Create(...) go into both, so protectors of different purposes can't read each other's data.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Owin.Security.DataProtection;
using Owin.Security.AesDataProtectorProvider.CrypticProviders;

namespace Owin.Security.AesDataProtectorProvider.CrypticProviders
{
    public interface ISha512Factory
    {
        SHA512 Create();
    }

    public interface ISha256Factory
    {
        SHA256 Create();
    }

    public interface IAesFactory
    {
        SymmetricAlgorithm Create();
    }

    public class Sha512ManagedFactory : ISha512Factory
    {
        public SHA512 Create() => new SHA512Managed();
    }

    public class Sha256ManagedFactory : ISha256Factory
    {
        public SHA256 Create() => new SHA256Managed();
    }

    public class AesManagedFactory : IAesFactory
    {
        public SymmetricAlgorithm Create() => new AesManaged();
    }
}

namespace Owin.Security.AesDataProtectorProvider
{
    public class AesDataProtectorProvider : IDataProtectionProvider
    {
        private readonly ISha512Factory _sha512Factory;
        private readonly ISha256Factory _sha256Factory;
        private readonly IAesFactory _aesFactory;
        private readonly string _key;

        public AesDataProtectorProvider(ISha512Factory sha512Factory, ISha256Factory sha256Factory, IAesFactory aesFactory, string key = null)
        {
            _sha512Factory = sha512Factory ?? throw new ArgumentNullException(nameof(sha512Factory));
            _sha256Factory = sha256Factory ?? throw new ArgumentNullException(nameof(sha256Factory));
            _aesFactory = aesFactory ?? throw new ArgumentNullException(nameof(aesFactory));
            _key = key ?? Environment.MachineName;
        }

        public IDataProtector Create(params string[] purposes)
        {
            byte[] material;
            using (var sha512 = _sha512Factory.Create())
                material = sha512.ComputeHash(Encoding.UTF8.GetBytes(_key + "\n" + string.Join("\n", purposes ?? new string[0])));
            return new AesDataProtector(_sha256Factory, _aesFactory, material.Take(32).ToArray(), material.Skip(32).ToArray());
        }
    }

    public class AesDataProtector : IDataProtector
    {
        private readonly ISha256Factory _sha256Factory;
        private readonly IAesFactory _aesFactory;
        private readonly byte[] _encryptionKey;
        private readonly byte[] _signingKey;

        internal AesDataProtector(ISha256Factory sha256Factory, IAesFactory aesFactory, byte[] encryptionKey, byte[] signingKey)
        {
            _sha256Factory = sha256Factory;
            _aesFactory = aesFactory;
            _encryptionKey = encryptionKey;
            _signingKey = signingKey;
        }

        public byte[] Protect(byte[] userData)
        {
            using (var aes = _aesFactory.Create())
            {
                aes.Key = _encryptionKey;
                aes.GenerateIV();
                byte[] cipher;
                using (var encryptor = aes.CreateEncryptor()) cipher = encryptor.TransformFinalBlock(userData, 0, userData.Length);
                var body = aes.IV.Concat(cipher).ToArray();
                return body.Concat(Sign(body)).ToArray();
            }
        }

        public byte[] Unprotect(byte[] protectedData)
        {
            const int signatureLength = 32;
            if (protectedData == null || protectedData.Length < 16 + signatureLength) throw new CryptographicException("The protected data is too short.");
            var body = protectedData.Take(protectedData.Length - signatureLength).ToArray();
            if (!Sign(body).SequenceEqual(protectedData.Skip(body.Length))) throw new CryptographicException("The protected data's signature doesn't match.");
            using (var aes = _aesFactory.Create())
            {
                aes.Key = _encryptionKey;
                aes.IV = body.Take(16).ToArray();
                using (var decryptor = aes.CreateDecryptor()) return decryptor.TransformFinalBlock(body, 16, body.Length - 16);
            }
        }

        /// <summary>HMAC-SHA256 (by the given SHA-256) of the data under the signing key.</summary>
        private byte[] Sign(byte[] data)
        {
            const int block = 64;
            var key = _signingKey.Length > block ? Hash(_signingKey) : _signingKey;
            var padded = key.Concat(new byte[block - key.Length]).ToArray();
            var inner = Hash(padded.Select(b => (byte)(b ^ 0x36)).Concat(data).ToArray());
            return Hash(padded.Select(b => (byte)(b ^ 0x5c)).Concat(inner).ToArray());
        }

        private byte[] Hash(byte[] data)
        {
            using (var sha256 = _sha256Factory.Create()) return sha256.ComputeHash(data);
        }
    }
}
