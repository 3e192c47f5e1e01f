/*
 * Contract for checking a JWT with an RSA public key given as XML, returning its claims.
 */
using System;
using System.Security.Claims;

namespace Pelvazo.Cryptography
{
    public interface IJwtTokenValidator
    {
        bool Validate(string token, string issuer, string audience, string rsaPublicKeyXml, out ClaimsPrincipal principal, TimeSpan? clockSkew = null);
    }
}
