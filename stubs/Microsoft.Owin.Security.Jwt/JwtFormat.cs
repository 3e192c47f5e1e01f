// Stand-in for Microsoft.Owin.Security.Jwt (the package can't be had here), written from the callers: a JWT access
// token is validated (issuer and signing keys from the key providers, audience, lifetime) by
// System.IdentityModel.Tokens.Jwt and read into a ticket.
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using Microsoft.IdentityModel.Tokens;

namespace Microsoft.Owin.Security.Jwt
{
    public interface IIssuerSecurityKeyProvider
    {
        string Issuer { get; }
        IEnumerable<SecurityKey> SecurityKeys { get; }
    }

    public class JwtFormat : ISecureDataFormat<AuthenticationTicket>
    {
        private readonly TokenValidationParameters _validationParameters;
        private readonly IIssuerSecurityKeyProvider[] _issuerKeyProviders;

        public JwtFormat(string allowedAudience, IIssuerSecurityKeyProvider issuerKeyProvider)
            : this(new TokenValidationParameters { ValidAudience = allowedAudience }, issuerKeyProvider)
        {
        }

        public JwtFormat(TokenValidationParameters validationParameters, IIssuerSecurityKeyProvider issuerKeyProvider)
            : this(validationParameters, new[] { issuerKeyProvider })
        {
        }

        public JwtFormat(TokenValidationParameters validationParameters, IEnumerable<IIssuerSecurityKeyProvider> issuerKeyProviders)
        {
            _validationParameters = validationParameters ?? throw new ArgumentNullException(nameof(validationParameters));
            _issuerKeyProviders = (issuerKeyProviders ?? Enumerable.Empty<IIssuerSecurityKeyProvider>()).Where(p => p != null).ToArray();
        }

        public ISecurityTokenValidator TokenHandler { get; set; } = new JwtSecurityTokenHandler();

        public string Protect(AuthenticationTicket data) => throw new NotSupportedException("JWT access tokens are issued elsewhere; they are only read here.");

        /// <summary>The ticket of a valid token; an invalid one throws (SecurityTokenValidationException and kin).</summary>
        public AuthenticationTicket Unprotect(string protectedText)
        {
            var parameters = _validationParameters.Clone();
            if (_issuerKeyProviders.Length > 0)
            {
                var issuers = _issuerKeyProviders.Select(p => p.Issuer).Where(i => !string.IsNullOrEmpty(i)).ToList();
                if (parameters.ValidIssuers != null) issuers.AddRange(parameters.ValidIssuers);
                parameters.ValidIssuers = issuers;
                parameters.IssuerSigningKeys = _issuerKeyProviders.SelectMany(p => p.SecurityKeys ?? Enumerable.Empty<SecurityKey>())
                                                                  .Concat(parameters.IssuerSigningKeys ?? Enumerable.Empty<SecurityKey>()).ToList();
            }

            var principal = TokenHandler.ValidateToken(protectedText, parameters, out var token);
            var identity = (ClaimsIdentity)principal.Identity;
            var properties = new AuthenticationProperties();
            // The token's lifetime is always copied into the ticket here. Katana's JwtFormat does
            // so only while its UseTokenLifetime is true (its default), a switch this stub lacks.
            if (token.ValidFrom != DateTime.MinValue) properties.IssuedUtc = token.ValidFrom.ToUniversalTime();
            if (token.ValidTo != DateTime.MinValue) properties.ExpiresUtc = token.ValidTo.ToUniversalTime();
            if (parameters.SaveSigninToken) identity.BootstrapContext = protectedText;
            return new AuthenticationTicket(identity, properties);
        }
    }
}
