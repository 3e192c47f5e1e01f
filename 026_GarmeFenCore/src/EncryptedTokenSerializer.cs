using System;
using Autofac.AttributeExtensions;
using Pelvazo.Cryptography.Bouncy;
using Pelvazo.Serialization;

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
        var sealedBytes = token.BinarySerialize().Encrypt(_key.BinaryValue);
        return Convert.ToBase64String(sealedBytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }

    public T ReadToken<T>(string token)
    {
        EncryptedToken<object> read;
        try
        {
            var base64 = token.Replace('-', '+').Replace('_', '/');
            var sealedBytes = Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
            read = sealedBytes.Decrypt(_key.BinaryValue).BinaryDeserialize<EncryptedToken<object>>();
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
}
