// Stand-in for Microsoft.Owin.Security's data protection and ticket formats (the package can't be had here),
// written from the callers: a ticket is serialized, protected (encrypted and signed by an IDataProtector) and
// written as base64url text, and read back the same way; text that fails to unprotect reads as null.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Owin.Security.DataHandler.Encoder;
using Microsoft.Owin.Security.DataHandler.Serializer;
using Microsoft.Owin.Security.DataProtection;

namespace Microsoft.Owin.Security.DataProtection
{
    public interface IDataProtector
    {
        byte[] Protect(byte[] userData);
        byte[] Unprotect(byte[] protectedData);
    }

    public interface IDataProtectionProvider
    {
        IDataProtector Create(params string[] purposes);
    }

    /// <summary>
    /// Protection where the host offers none (Katana's default is Windows DPAPI): AES-256-CBC with HMAC-SHA256 under
    /// keys made once per process and purpose, so what it protects is readable until the application restarts.
    /// </summary>
    public class ProcessKeyDataProtectionProvider : IDataProtectionProvider
    {
        private static readonly byte[] MasterKey = NewKey();

        public IDataProtector Create(params string[] purposes) => new Protector(MasterKey, string.Join("\n", purposes ?? new string[0]));

        private static byte[] NewKey()
        {
            var key = new byte[32];
            using (var random = RandomNumberGenerator.Create()) random.GetBytes(key);
            return key;
        }

        private sealed class Protector : IDataProtector
        {
            private readonly byte[] _encryptionKey;
            private readonly byte[] _signingKey;

            public Protector(byte[] masterKey, string purpose)
            {
                using (var hmac = new HMACSHA256(masterKey))
                {
                    _encryptionKey = hmac.ComputeHash(Encoding.UTF8.GetBytes("enc\n" + purpose));
                    _signingKey = hmac.ComputeHash(Encoding.UTF8.GetBytes("sig\n" + purpose));
                }
            }

            public byte[] Protect(byte[] userData)
            {
                using (var aes = Aes.Create())
                {
                    aes.Key = _encryptionKey;
                    aes.GenerateIV();
                    byte[] cipher;
                    using (var encryptor = aes.CreateEncryptor()) cipher = encryptor.TransformFinalBlock(userData, 0, userData.Length);
                    var body = aes.IV.Concat(cipher).ToArray();
                    using (var hmac = new HMACSHA256(_signingKey)) return body.Concat(hmac.ComputeHash(body)).ToArray();
                }
            }

            public byte[] Unprotect(byte[] protectedData)
            {
                if (protectedData == null || protectedData.Length < 16 + 32) throw new CryptographicException("The data is too short.");
                var body = protectedData.Take(protectedData.Length - 32).ToArray();
                byte[] mac;
                using (var hmac = new HMACSHA256(_signingKey)) mac = hmac.ComputeHash(body);
                if (!mac.SequenceEqual(protectedData.Skip(body.Length))) throw new CryptographicException("The signature doesn't match.");
                using (var aes = Aes.Create())
                {
                    aes.Key = _encryptionKey;
                    aes.IV = body.Take(16).ToArray();
                    using (var decryptor = aes.CreateDecryptor()) return decryptor.TransformFinalBlock(body, 16, body.Length - 16);
                }
            }
        }
    }
}

namespace Microsoft.Owin.Security.DataHandler.Encoder
{
    public interface ITextEncoder
    {
        string Encode(byte[] data);
        byte[] Decode(string text);
    }

    public static class TextEncodings
    {
        public static ITextEncoder Base64 { get; } = new Base64TextEncoder();
        public static ITextEncoder Base64Url { get; } = new Base64UrlTextEncoder();
    }

    public class Base64TextEncoder : ITextEncoder
    {
        public string Encode(byte[] data) => Convert.ToBase64String(data);
        public byte[] Decode(string text) => Convert.FromBase64String(text);
    }

    public class Base64UrlTextEncoder : ITextEncoder
    {
        public string Encode(byte[] data) => Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        public byte[] Decode(string text)
        {
            var s = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s + new string('=', (4 - s.Length % 4) % 4));
        }
    }
}

namespace Microsoft.Owin.Security.DataHandler.Serializer
{
    public interface IDataSerializer<TModel>
    {
        byte[] Serialize(TModel model);
        TModel Deserialize(byte[] data);
    }

    public static class DataSerializers
    {
        public static IDataSerializer<AuthenticationTicket> Ticket { get; } = new TicketSerializer();
        public static IDataSerializer<AuthenticationProperties> Properties { get; } = new PropertiesSerializer();
    }

    /// <summary>A ticket as gzip-compressed binary: identity (type, name/role claim types, claims) and properties.</summary>
    public class TicketSerializer : IDataSerializer<AuthenticationTicket>
    {
        private const int FormatVersion = 3;

        /// <summary>
        /// The library writes common default values as a short placeholder: a claim type equal to
        /// the name claim type, the plain string value type, the local authority issuer, and an
        /// original issuer equal to the issuer. This stub writes every field in full. Both carry
        /// format version 3, so a ticket written by one is not read correctly by the other.
        /// </summary>
        public byte[] Serialize(AuthenticationTicket model)
        {
            using (var memory = new MemoryStream())
            {
                using (var gzip = new GZipStream(memory, CompressionLevel.Optimal, leaveOpen: true))
                using (var writer = new BinaryWriter(gzip))
                {
                    writer.Write(FormatVersion);
                    var identity = model.Identity;
                    writer.Write(identity.AuthenticationType ?? "");
                    writer.Write(identity.NameClaimType ?? "");
                    writer.Write(identity.RoleClaimType ?? "");
                    var claims = identity.Claims.ToList();
                    writer.Write(claims.Count);
                    foreach (var claim in claims)
                    {
                        writer.Write(claim.Type ?? "");
                        writer.Write(claim.Value ?? "");
                        writer.Write(claim.ValueType ?? "");
                        writer.Write(claim.Issuer ?? "");
                        writer.Write(claim.OriginalIssuer ?? "");
                    }
                    writer.Write(identity.BootstrapContext as string ?? "");
                    PropertiesSerializer.Write(writer, model.Properties);
                }
                return memory.ToArray();
            }
        }

        public AuthenticationTicket Deserialize(byte[] data)
        {
            using (var memory = new MemoryStream(data))
            using (var gzip = new GZipStream(memory, CompressionMode.Decompress))
            using (var reader = new BinaryReader(gzip))
            {
                if (reader.ReadInt32() != FormatVersion) return null;
                var authenticationType = reader.ReadString();
                var nameClaimType = reader.ReadString();
                var roleClaimType = reader.ReadString();
                var count = reader.ReadInt32();
                var claims = new List<Claim>(count);
                for (var i = 0; i < count; i++)
                {
                    var type = reader.ReadString();
                    var value = reader.ReadString();
                    var valueType = reader.ReadString();
                    var issuer = reader.ReadString();
                    var originalIssuer = reader.ReadString();
                    claims.Add(new Claim(type, value, valueType, issuer, originalIssuer));
                }
                var identity = new ClaimsIdentity(claims, authenticationType, nameClaimType, roleClaimType);
                var bootstrap = reader.ReadString();
                if (bootstrap.Length > 0) identity.BootstrapContext = bootstrap;
                return new AuthenticationTicket(identity, PropertiesSerializer.Read(reader));
            }
        }
    }

    public class PropertiesSerializer : IDataSerializer<AuthenticationProperties>
    {
        public byte[] Serialize(AuthenticationProperties model)
        {
            using (var memory = new MemoryStream())
            {
                using (var writer = new BinaryWriter(memory, Encoding.UTF8, leaveOpen: true)) Write(writer, model);
                return memory.ToArray();
            }
        }

        public AuthenticationProperties Deserialize(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data))) return Read(reader);
        }

        /// <summary>
        /// The library writes a format version ahead of the count, and its Read gives null when
        /// that version differs. This stub writes only the count and the pairs, so properties text
        /// from the library does not read back correctly here, and the other way round.
        /// </summary>
        internal static void Write(BinaryWriter writer, AuthenticationProperties properties)
        {
            var items = properties?.Dictionary ?? new Dictionary<string, string>();
            writer.Write(items.Count);
            foreach (var item in items)
            {
                writer.Write(item.Key);
                writer.Write(item.Value ?? "");
            }
        }

        internal static AuthenticationProperties Read(BinaryReader reader)
        {
            var count = reader.ReadInt32();
            var items = new Dictionary<string, string>(StringComparer.Ordinal);
            for (var i = 0; i < count; i++) items[reader.ReadString()] = reader.ReadString();
            return new AuthenticationProperties(items);
        }
    }
}

namespace Microsoft.Owin.Security.DataHandler
{
    public class SecureDataFormat<TData> : ISecureDataFormat<TData>
    {
        private readonly IDataSerializer<TData> _serializer;
        private readonly IDataProtector _protector;
        private readonly ITextEncoder _encoder;

        public SecureDataFormat(IDataSerializer<TData> serializer, IDataProtector protector, ITextEncoder encoder)
        {
            _serializer = serializer;
            _protector = protector;
            _encoder = encoder;
        }

        public string Protect(TData data) => _encoder.Encode(_protector.Protect(_serializer.Serialize(data)));

        public TData Unprotect(string protectedText)
        {
            try
            {
                if (protectedText == null) return default;
                var data = _protector.Unprotect(_encoder.Decode(protectedText));
                return data == null ? default : _serializer.Deserialize(data);
            }
            catch
            {
                // Text that was tampered with, expired or protected under another key reads as no data.
                return default;
            }
        }
    }

    public class TicketDataFormat : SecureDataFormat<AuthenticationTicket>
    {
        public TicketDataFormat(IDataProtector protector) : base(DataSerializers.Ticket, protector, TextEncodings.Base64Url)
        {
        }
    }

    public class PropertiesDataFormat : SecureDataFormat<AuthenticationProperties>
    {
        public PropertiesDataFormat(IDataProtector protector) : base(DataSerializers.Properties, protector, TextEncodings.Base64Url)
        {
        }
    }
}
