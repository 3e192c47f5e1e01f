/*
 * Builds and checks JSON Web Tokens through a fluent builder: each Having/With call stores a value
 * in one shared JwtTokenBuilderSettings instance and returns the same builder, so calls chain and
 * must all come before Generate or Validate. Generate turns the settings into a payload of issuer,
 * audience, claims, times, subject and an optional jti, then signs it with HMAC-SHA256 or
 * RSA-SHA256. Validate builds validation parameters and a key from the same settings, checks the
 * token with JwtSecurityTokenHandler, and reports any failure as false rather than an exception.
 * Which algorithm is used is decided by UseRsa: a certificate or any non-empty RSA XML selects
 * RSA, otherwise the HMAC secret is used.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.IdentityModel.Tokens;
using Pelvazo.Attributes;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Time;

namespace Pelvazo.Cryptography
{
    /// <summary>
    /// One builder instance can both generate and validate, since both paths read the same
    /// settings, so the same issuer, audience and key apply to each.
    /// </summary>
    public class JwtTokenBuilder
    {
        /// <summary>
        /// Used by Validate when no skew is passed: 300 seconds lets a token be accepted up to five
        /// minutes past its expiry or before its not-before time.
        /// </summary>
        private static readonly TimeSpan DefaultClockSkew = TimeSpan.FromSeconds(300);
        private readonly JwtTokenBuilderSettings _settings = new JwtTokenBuilderSettings();

        public JwtTokenBuilder HavingIssuer(string issuer)
        {
            _settings.Issuer = issuer;
            return this;
        }

        public JwtTokenBuilder HavingAudience(string audience)
        {
            _settings.Audience = audience;
            return this;
        }

        /// <summary>
        /// Sets the token's expiry
        /// </summary>
        /// <param name="expiryDays">The number of days the token will live for</param>
        public JwtTokenBuilder HavingExpiryDays(int expiryDays)
        {
            // Zero passes this check and gives a token whose expiry equals its issue time.
            if (expiryDays < 0) throw new ArgumentException("Expiration period must be positive", nameof(expiryDays));
            _settings.ExpiryDays = expiryDays;
            return this;
        }

        /// <summary>
        /// Sets the token's expiry
        /// </summary>
        /// <param name="expiry">How long the token will live</param>
        public JwtTokenBuilder HavingExpiry(TimeSpan expiry)
        {
            // A negative TimeSpan is rejected; TimeSpan.Zero is accepted.
            if (expiry.TotalMilliseconds < 0) throw new ArgumentException("Expiration period must be positive", nameof(expiry));
            _settings.Expiry = expiry;
            return this;
        }

        /// <summary>
        /// Generates a token signed with the specified certificate
        /// </summary>
        /// <param name="certificate">The certificate to sign the token with</param>
        public JwtTokenBuilder WithCertificate(X509Certificate2 certificate)
        {
            // Clearing the HMAC secret matters only for the emptiness checks in Generate and
            // Validate; UseRsa already prefers RSA whenever a certificate is set.
            _settings.Certificate = certificate;
            _settings.HmacSecretKey = string.Empty;
            return this;
        }

        /// <summary>
        /// Validates tokens with the specified RSA public key
        /// </summary>
        /// <param name="publicKeyXml">The RSA Public Key XML string</param>
        public JwtTokenBuilder WithRsaPublicKeyXml(string publicKeyXml)
        {
            _settings.RsaPublicKeyXml = publicKeyXml;
            // Clearing the certificate makes the RSA paths read the XML key instead, because they
            // fall back to XML only when Certificate is null.
            _settings.Certificate = null;
            _settings.HmacSecretKey = string.Empty;
            return this;
        }

        /// <summary>
        /// Generates a token signed with the specified RSA private key
        /// </summary>
        /// <param name="privateKeyXml">The RSA Private Key XML string</param>
        public JwtTokenBuilder WithRsaPrivateKeyXml(string privateKeyXml)
        {
            _settings.RsaPrivateKeyXml = privateKeyXml;
            _settings.Certificate = null;
            _settings.HmacSecretKey = string.Empty;
            return this;
        }

        /// <summary>
        /// Uses HMAC SHA256 encryption to generate a signature for the token
        /// </summary>
        /// <param name="hmacSecretKey">The secret key should not contain spaces</param>
        public JwtTokenBuilder WithHmacSecretKey(string hmacSecretKey)
        {
            // Clears every other key source so UseRsa becomes false and both Generate and Validate
            // take the HMAC path.
            _settings.HmacSecretKey = hmacSecretKey;
            _settings.RsaPublicKeyXml = string.Empty;
            _settings.RsaPrivateKeyXml = string.Empty;
            _settings.Certificate = null;
            return this;
        }

        /// <summary>
        /// Allows you to override which clock instance to use for the token creation. Useful for testing.
        /// </summary>
        /// <param name="clock">The clock to use to generate the token</param>
        public JwtTokenBuilder WithClock([NotNull] IClock clock)
        {
            // Null is refused here so BuildPayload can always read Clock.UtcNow.
            _settings.Clock = clock ?? throw new ArgumentNullException(nameof(clock));
            return this;
        }

        /// <summary>
        /// Leaves out the guid that makes the token unique if it has the same user and expiry date as another token
        /// </summary>
        public JwtTokenBuilder WithoutUniqueIdentifier()
        {
            // Without this, BuildPayload adds a fresh jti to every token, so two tokens for the
            // same user and times still differ.
            _settings.ExcludeUniqueIdentifier = true;
            return this;
        }

        /// <summary>
        /// Doesn't validate the token's expiry
        /// </summary>
        public JwtTokenBuilder WithoutLifetimeValidationCheck()
        {
            // Only Validate reads this flag; Generate still writes expiry and not-before times
            // into the payload.
            _settings.SkipLifetimeValidation = true;
            return this;
        }

        public JwtTokenBuilder WithAuthenticationType(string authenticationType)
        {
            _settings.AuthenticationType = authenticationType;
            return this;
        }

        /// <summary>
        /// Embeds a user's Id in the token
        /// </summary>
        public JwtTokenBuilder HavingUserId(string userId)
        {
            _settings.UserId = userId;
            return this;
        }

        /// <summary>
        /// Adds claims to the token
        /// </summary>
        public JwtTokenBuilder HavingClaims(IEnumerable<Claim> claims)
        {
            // Claims of a type already added replace the earlier one instead of accumulating; see
            // AddClaims.
            _settings.AddClaims(claims);
            return this;
        }

        /// <summary>
        /// Generates a Jwt token
        /// </summary>
        public string Generate()
        {
            // Refuses to sign when neither a certificate, an RSA private key nor a non-empty HMAC
            // secret has been supplied.
            if (_settings.Certificate == null && _settings.RsaPrivateKeyXml == null && string.IsNullOrEmpty(_settings.HmacSecretKey)) throw new InvalidOperationException("Please supply a method to generate the SigningCredentials generate the token with");

            var payload = BuildPayload();

            // UseRsa picks the signer; the HMAC path is taken only when no certificate or RSA XML
            // is set.
            if (!_settings.UseRsa) return GenerateTokenUsingHmac(payload);
            return GenerateTokenUsingRsa(payload);
        }

        /// <summary>
        /// Validates a token's integrity
        /// </summary>
        /// <param name="token">The token to validate</param>
        /// <param name="principal">The principal returned by the validaton process</param>
        /// <param name="clockSkew">Provide a custom clock skew. If you don't it will use the default</param>
        /// <returns>True if valid, false if invalid (and the principal will be null)</returns>
        public bool Validate(string token, out ClaimsPrincipal principal, TimeSpan? clockSkew = null)
        {
            if (_settings.Certificate == null && _settings.RsaPublicKeyXml == null && string.IsNullOrEmpty(_settings.HmacSecretKey)) throw new InvalidOperationException("Please supply a method to generate an IssuerSigningKey to validate the token with");

            // A null clockSkew falls back to DefaultClockSkew, so passing TimeSpan.Zero is the way
            // to ask for no tolerance.
            if (!_settings.UseRsa) return ValidateTokenUsingHmac(token, clockSkew ?? DefaultClockSkew, out principal);
            return ValidateTokenUsingRsa(token, clockSkew ?? DefaultClockSkew, out principal);
        }

        private bool ValidateTokenUsingRsa(string token, TimeSpan clockSkew, out ClaimsPrincipal principal)
        {
            // The certificate takes precedence; the public key XML is read only when no
            // certificate is set.
            if (_settings.Certificate == null)
            {
                // The key is disposed when this block ends, so validation has to finish inside it.
                using (var rsaPublicKey = RSA.Create())
                {
                    rsaPublicKey.ReadFromXmlString(_settings.RsaPublicKeyXml);
                    return ValidateToken(new RsaSecurityKey(rsaPublicKey), token, clockSkew, out principal);
                }
            }

            return ValidateToken(new X509SecurityKey(_settings.Certificate), token, clockSkew, out principal);
        }

        private bool ValidateTokenUsingHmac(string token, TimeSpan clockSkew, out ClaimsPrincipal principal)
        {
            // The key bytes are derived the same way as in GenerateTokenUsingHmac; any difference
            // in padding would make every signature check fail.
            var keyBytes = Encoding.UTF8.GetBytes(_settings.HmacSecretKey);
            // A secret such as "secret" gives 6 UTF-8 bytes, which Array.Resize extends with 58
            // zero bytes to 64; longer secrets are used as they are.
            if (keyBytes.Length < 64) Array.Resize(ref keyBytes, 64);
            var securityKey = new SymmetricSecurityKey(keyBytes);
            return ValidateToken(securityKey, token, clockSkew, out principal);
        }

        private bool ValidateToken(SecurityKey issuerSigningKey, string token, TimeSpan clockSkew, out ClaimsPrincipal principal)
        {
            try
            {
                var handler = new JwtSecurityTokenHandler();
                // Audience and issuer are checked only when they are set on the builder, and
                // lifetime is checked unless WithoutLifetimeValidationCheck was called.
                principal = handler.ValidateToken(
                                             token,
                                             new TokenValidationParameters
                                             {
                                                 AuthenticationType = _settings.AuthenticationType ?? TokenValidationParameters.DefaultAuthenticationType,
                                                 ValidateAudience = _settings.Audience.IsNotEmpty(),
                                                 ValidAudience = _settings.Audience,
                                                 ValidateIssuer = _settings.Issuer.IsNotEmpty(),
                                                 ValidIssuer = _settings.Issuer,
                                                 ValidateLifetime = !_settings.SkipLifetimeValidation,
                                                 IssuerSigningKey = issuerSigningKey,
                                                 ClockSkew = clockSkew,
                                                 CryptoProviderFactory = new CryptoProviderFactory { CacheSignatureProviders = false }
                                             },
                                             out var validToken
                                            );

                // Both the principal and the parsed token must be present for the result to count
                // as valid.
                return principal != null && validToken != null;
            }
            catch
            {
                // Any exception from parsing, signature, issuer, audience or lifetime checks ends
                // here, so callers only ever see false with a null principal.
                principal = null;
                return false;
            }
        }

        private JwtPayload BuildPayload()
        {
            string subject = null;

            // Copies the stored claims so adding the user-id claims below does not change the
            // settings between Generate calls.
            var claims = new List<Claim>(_settings.Claims);
            if (!string.IsNullOrEmpty(_settings.UserId))
            {
                // The user id is written three times: as the name-identifier and name claims and
                // as the sub claim below.
                claims.Add(new Claim(ClaimTypes.NameIdentifier, _settings.UserId));
                claims.Add(new Claim(ClaimTypes.Name, _settings.UserId));
                subject = _settings.UserId;
            }

            // The arguments are issuer, audience, claims, not-before, expires and issued-at; the
            // clock is read once per time, so with the default 30-day expiry a token issued at
            // 12:00 expires 30 days later at 12:00.
            var payload = new JwtPayload(
                                         _settings.Issuer,
                                         _settings.Audience,
                                         claims,
                                         _settings.Clock.UtcNow,
                                         _settings.Clock.UtcNow.Add(_settings.Expiry),
                                         _settings.Clock.UtcNow
                                        );

            // Sets sub directly on the payload dictionary, so it holds the user id as a plain
            // string.
            if (!string.IsNullOrEmpty(subject)) payload["sub"] = subject;
            // Format "N" gives 32 hex digits with no hyphens.
            if (!_settings.ExcludeUniqueIdentifier) payload["jti"] = Guid.NewGuid().ToString("N");

            return payload;
        }

        private string GenerateTokenUsingHmac(JwtPayload payload)
        {
            var keyBytes = Encoding.UTF8.GetBytes(_settings.HmacSecretKey);

            if (keyBytes.Length < 64) Array.Resize(ref keyBytes, 64); // Short keys are padded to 64 bytes

            // The long-form algorithm name is turned into the short header value HS256 by the
            // outbound algorithm map in GenerateToken.
            var creds = new SigningCredentials(
                                               new SymmetricSecurityKey(keyBytes),
                                               SecurityAlgorithms.HmacSha256Signature,
                                               SecurityAlgorithms.Sha256Digest
                                              );

            return GenerateToken(creds, payload);
        }

        private string GenerateTokenUsingRsa(JwtPayload payload)
        {
            string token;
            // As in validation, a certificate wins over the private key XML.
            if (_settings.Certificate == null)
            {
                using (var rsaPrivateKey = RSA.Create())
                {
                    rsaPrivateKey.ReadFromXmlString(_settings.RsaPrivateKeyXml);

                    var creds = new SigningCredentials(
                                                       new RsaSecurityKey(rsaPrivateKey),
                                                       SecurityAlgorithms.RsaSha256Signature,
                                                       SecurityAlgorithms.Sha256Digest
                                                      )
                                {
                                    CryptoProviderFactory = new CryptoProviderFactory { CacheSignatureProviders = false }
                                };

                    // The token is written inside the using block because the key must still be
                    // alive while the signature is computed.
                    token = GenerateToken(creds, payload);
                }
            }
            else
            {
                var creds = new SigningCredentials(
                                                   new X509SecurityKey(_settings.Certificate),
                                                   SecurityAlgorithms.RsaSha256Signature,
                                                   SecurityAlgorithms.Sha256Digest
                                                  )
                            {
                                CryptoProviderFactory = new CryptoProviderFactory { CacheSignatureProviders = false }
                            };

                token = GenerateToken(creds, payload);
            }

            return token;
        }

        /// <summary>
        /// Shared by both HMAC and RSA paths; the header's alg is taken from the credentials
        /// through the handler's outbound algorithm map.
        /// </summary>
        private static string GenerateToken(SigningCredentials credentials, JwtPayload payload)
        {
            var handler = new JwtSecurityTokenHandler();
            var token = new JwtSecurityToken(
                                             new JwtHeader(credentials, handler.OutboundAlgorithmMap),
                                             payload
                                            );
            // Returns the compact form: header, payload and signature, each base64url-encoded and
            // joined by dots.
            return handler.WriteToken(token);
        }
    }

    /// <summary>
    /// Holds every option set on the builder; the builder owns one instance for its whole life, so
    /// later calls overwrite earlier values.
    /// </summary>
    internal class JwtTokenBuilderSettings
    {
        /// <summary>
        /// Kept with at most one claim per type, because AddClaims is the only way in and removes
        /// an existing claim of the same type first.
        /// </summary>
        private readonly List<Claim> _claims = new List<Claim>();

        public JwtTokenBuilderSettings()
        {
            // Defaults are a 30-day lifetime, a Clock instance for the current time, and a jti in
            // every token.
            Expiry = TimeSpan.FromDays(30);
            Clock = new Clock();
            ExcludeUniqueIdentifier = false;
        }

        public IClock Clock { get; set; }
        public string HmacSecretKey { get; set; }

        public int ExpiryDays
        {
            // Returns only the whole-day part, so an Expiry of 36 hours reads back as 1.
            get => Expiry.Days;
            set => Expiry = TimeSpan.FromDays(value);
        }

        public TimeSpan Expiry { get; set; }
        public string Issuer { get; set; }
        public string Audience { get; set; }

        /// <summary>
        /// An empty string counts as unset for the XML keys, which is why WithHmacSecretKey assigns
        /// empty strings to switch RSA off.
        /// </summary>
        public bool UseRsa => Certificate != null || !string.IsNullOrEmpty(RsaPublicKeyXml) || !string.IsNullOrEmpty(RsaPrivateKeyXml);

        public string RsaPrivateKeyXml { get; set; }
        public string RsaPublicKeyXml { get; set; }
        public X509Certificate2 Certificate { get; set; }

        public string UserId { get; set; }
        /// <summary>
        /// Exposed read-only so claims can only be changed through AddClaims.
        /// </summary>
        public IEnumerable<Claim> Claims => _claims;
        public bool ExcludeUniqueIdentifier { get; set; }
        public bool SkipLifetimeValidation { get; set; }
        public string AuthenticationType { get; set; }

        public void AddClaims(IEnumerable<Claim> claims)
        {
            foreach (var newClaim in claims)
            {
                // Matches on claim type alone; value and issuer are ignored, so a second role
                // claim replaces the first.
                var existingClaimIndex = _claims.FindIndex(c => c.Type == newClaim.Type);
                if (existingClaimIndex > -1) _claims.RemoveAt(existingClaimIndex);
                // A replaced claim moves to the end of the list rather than keeping its old
                // position.
                _claims.Add(newClaim);
            }
        }
    }
}
