/*
 * Issues tokens of 16 cryptographically random bytes as Base64, always 24 characters ending in two
 * padding signs.
 */
using Autofac.AttributeExtensions;
using System.Security.Cryptography;

namespace GarmeFen.Core;

[SingleInstance(As = [typeof(ISecureTokenGenerator)])]
public class SecureTokenGenerator : ISecureTokenGenerator
{
    private readonly RNGCryptoServiceProvider _rng = new RNGCryptoServiceProvider();
    public string NewToken()
    {
        var randomBytes = new byte[16];
        _rng.GetBytes(randomBytes);
        return System.Convert.ToBase64String(randomBytes);
    }
}
