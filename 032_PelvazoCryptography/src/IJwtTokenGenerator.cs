/*
 * Contract for building a JWT signed with an RSA private key passed as XML, with an optional
 * subject, claims and lifetime.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;

namespace Pelvazo.Cryptography
{
    public interface IJwtTokenGenerator
    {
        string Generate(string issuer, string audience, string rsaPrivateKeyXml, string userId = null, IEnumerable<Claim> claims = null, TimeSpan? expiration = null);
    }
}
