using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core;

/// <summary>
/// Seals a payload and its expiry time into a URL-safe token that only portals sharing the
/// database's secure key can read back (the generic serializer behind the portal's typed
/// admin access, security configuration and user invitation serializers).
/// </summary>
public interface IEncryptedTokenSerializer
{
    string CreateToken(object data, TimeSpan expiryTime);

    /// <exception cref="InvalidTokenException">the token was not made by this serializer or was altered</exception>
    /// <exception cref="TokenExpiredException">the token's expiry time has passed</exception>
    T ReadToken<T>(string token);
}

[SingleInstance(As = [typeof(IEncryptedTokenSerializer)])]
public class EncryptedTokenSerializer : IEncryptedTokenSerializer
{
    private readonly ISharedSecureKey _key;

    public EncryptedTokenSerializer(ISharedSecureKey key)
    {
        _key = key;
    }

    public string CreateToken(object data, TimeSpan expiryTime)
    {
        var token = new EncryptedToken<object> { Expires = DateTime.UtcNow + expiryTime, Data = data };
        byte[] plain;
        using (var stream = new MemoryStream())
        {
            new BinaryFormatter().Serialize(stream, token);
            plain = stream.ToArray();
        }

        using var aes = NewAes();
        aes.GenerateIV();
        using var encryptor = aes.CreateEncryptor();
        var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
        var sealedBytes = new byte[aes.IV.Length + cipher.Length];
        Buffer.BlockCopy(aes.IV, 0, sealedBytes, 0, aes.IV.Length);
        Buffer.BlockCopy(cipher, 0, sealedBytes, aes.IV.Length, cipher.Length);
        return Convert.ToBase64String(sealedBytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }

    public T ReadToken<T>(string token)
    {
        EncryptedToken<object> read;
        try
        {
            var base64 = token.Replace('-', '+').Replace('_', '/');
            var sealedBytes = Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
            using var aes = NewAes();
            var iv = new byte[aes.BlockSize / 8];
            Buffer.BlockCopy(sealedBytes, 0, iv, 0, iv.Length);
            aes.IV = iv;
            using var decryptor = aes.CreateDecryptor();
            var plain = decryptor.TransformFinalBlock(sealedBytes, iv.Length, sealedBytes.Length - iv.Length);
            using var stream = new MemoryStream(plain);
            read = (EncryptedToken<object>)new BinaryFormatter().Deserialize(stream);
        }
        catch (Exception)
        {
            throw new InvalidTokenException();
        }

        if (read.Expires < DateTime.UtcNow)
            throw new TokenExpiredException();
        if (read.Data is not null && read.Data is not T)
            throw new InvalidTokenException();
        return (T)read.Data;
    }

    private Aes NewAes()
    {
        var aes = Aes.Create();
        aes.Key = _key.BinaryValue;
        return aes;
    }
}
