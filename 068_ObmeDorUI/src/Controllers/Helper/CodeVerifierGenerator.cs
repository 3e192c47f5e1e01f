/*
 * Generates random code-verifier strings. 95 cryptographically random bytes encode to 128 Base64
 * characters, '+' and '/' become '~' and '_', and the single '=' pad is trimmed, leaving 127
 * characters.
 */
using System;
using System.Security.Cryptography;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Controllers.Helper
{
    [SingleInstance]
    public class CodeVerifierGenerator
    {
        private readonly RNGCryptoServiceProvider _rng = new RNGCryptoServiceProvider();

        public string GenerateCodeVerifier()
        {
            var tokenBytes = new byte[95];
            _rng.GetBytes(tokenBytes);
            return Convert.ToBase64String(tokenBytes).Replace('+', '~').Replace('/', '_').TrimEnd('=');
        }
    }
}
