/*
 * Wraps a JwtTokenBuilder in two single-call methods. Each call starts a new builder and gives it
 * the clock from the constructor, the issuer, the audience and an RSA key as XML. The builder then
 * either validates a token or generates one. No builder is reused between calls, so settings from
 * one call never reach the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Pelvazo.Time;

namespace Pelvazo.Cryptography
{
    /// <summary>
    /// Makes and checks RSA-signed JWTs on a given clock, each call through a fresh
    /// <see cref="JwtTokenBuilder"/> (which <see cref="Builder"/> also hands out for other set-ups).
    /// </summary>
    public class JwtToken : IJwtTokenValidator, IJwtTokenGenerator
    {
        private readonly IClock _clock;

        public JwtToken(IClock clock)
        {
            _clock = clock;
        }

        public static JwtTokenBuilder Builder() => new JwtTokenBuilder();

        /// <summary>
        /// clockSkew is passed on as given, null included. The result and the principal are
        /// whatever the builder's Validate produces.
        /// </summary>
        public bool Validate(string token, string issuer, string audience, string rsaPublicKeyXml, out ClaimsPrincipal principal, TimeSpan? clockSkew = null)
            => Builder()
                .WithClock(_clock)
                .HavingIssuer(issuer)
                .HavingAudience(audience)
                .WithRsaPublicKeyXml(rsaPublicKeyXml)
                .Validate(token, out principal, clockSkew);

        public string Generate(string issuer, string audience, string rsaPrivateKeyXml, string userId = null, IEnumerable<Claim> claims = null, TimeSpan? expiration = null)
        {
            var builder = Builder()
                .WithClock(_clock)
                .HavingIssuer(issuer)
                .HavingAudience(audience)
                .WithRsaPrivateKeyXml(rsaPrivateKeyXml)
                .HavingUserId(userId)
                .HavingClaims(claims ?? Enumerable.Empty<Claim>());
            // An expiry is set only when one is given; otherwise the builder's own setting
            // applies. A null claims sequence becomes an empty one before it reaches the builder.
            if (expiration.HasValue)
                builder.HavingExpiry(expiration.Value);
            return builder.Generate();
        }
    }
}
