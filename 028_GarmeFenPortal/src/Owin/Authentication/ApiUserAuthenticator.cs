/*
 * Authenticates API users against the user repository in two ways. A username and password give a
 * non-persistent ticket or null; an HMAC-signed JWT bearer token gives a ticket or throws one of
 * the exception types declared below. Both paths find the user by exact username and put the
 * user's id into the same unique-identifier claim type, so downstream code reads one identifier
 * either way. The token path uses the unverified client_id claim only to choose whose key checks
 * the signature.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using Autofac.AttributeExtensions;
using Microsoft.Owin.Security;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.ApiIntegration;
using GarmeFen.Core.Security;
using Pelvazo.Cryptography;
using Pelvazo.Cryptography.Bouncy;
using Pelvazo.Logging;
using Pelvazo.Text;

namespace GarmeFen.Portal.Owin.Authentication
{
    [SingleInstance(As = new[] { typeof(IApiUserAuthenticator) })]
    // ReSharper disable once ClassNeverInstantiated.Global
    public class ApiUserAuthenticator : IApiUserAuthenticator
    {
        private readonly IApiUserRepository _apiUserRepository;
        private readonly IPasswordHasher _passwordHasher;
        private readonly ILogger _logger;

        public ApiUserAuthenticator(IApiUserRepository apiUserRepository, IPasswordHasher passwordHasher, ILogger logger)
        {
            _apiUserRepository = apiUserRepository;
            _passwordHasher = passwordHasher;
            _logger = logger;
        }

        // Returns null rather than throwing when the username is unknown or the password does not
        // verify. The first user whose Username matches exactly, case included, is used.
        public AuthenticationTicket Authenticate(string username, string password)
        {
            var user = _apiUserRepository.All().FirstOrDefault(u => u.Username == username);
            if (user == default || !ValidatePassword(user, password)) return null;

            var identity = new ApiUserIdentity(user);
            var claims = new List<Claim>
            {
                new Claim("http://schemas.garmefen.com/2018/6/security/UniqueIdentifier",
                    identity.Id.ToString()),
                new Claim("http://schemas.garmefen.com/2019/7/security/Username", identity.Username)
            };

            // The ClaimsIdentity holds the ApiUserIdentity's claims plus the two above, under the
            // identity's own authentication type.
            return new AuthenticationTicket(
                new ClaimsIdentity(identity, claims, identity.AuthenticationType, null, null),
                new AuthenticationProperties
                {
                    IsPersistent = false
                }
            );
        }

        // ReSharper disable once CognitiveComplexity
        public AuthenticationTicket AuthenticateJwtToken(string bearerToken, string authenticationType, string audience)
        {
            // The token is read here without validation, because the signing key depends on which
            // user the token names. A token with no client_id claim fails before any lookup.
            var username = GetApiUserName(bearerToken) ?? throw new ApiUserTokenInvalidException("Missing \"client_id claim\" in token");
            // Every log entry written inside this block carries the API username.
            using (LoggingScope.ForScopeContext(_logger, "ApiUsername", username).Scope())
            {
                _logger.Debug("Authenticating API user token");
                var user = _apiUserRepository.All().FirstOrDefault(u => u.Username == username);
                if (user is null)
                {
                    _logger.Debug("API user not found");
                    throw new ApiUserNotFoundException(username);
                }
                
                // The stored password value doubles as the HMAC key, so users without one cannot
                // use token login.
                var hmacSecretKey = user.EncryptedPassword.Value;
                if (hmacSecretKey.IsNullOrEmpty())
                {
                    _logger.Debug("API user password is empty");
                    throw new ApiUserNotCompatibleWithDynamicSecurityLoginException();
                }

                // Zero clock skew rejects a token the moment it expires. A valid token whose
                // principal identity is not a ClaimsIdentity is treated as invalid too.
                if (!JwtToken.Builder().WithAuthenticationType(authenticationType).HavingAudience(audience)
                        .WithHmacSecretKey(hmacSecretKey).Validate(bearerToken, out var principal,
                            // Removed leeway from default expiration
                            TimeSpan.Zero)
                    || principal.Identity is not ClaimsIdentity identity)
                {
                    _logger.Information("API user token is invalid or has expired");
                    throw new ApiUserTokenInvalidException("API user token is invalid or has expired");
                }

                var nameClaim = identity.GetUserClaim("name");
                if (nameClaim.Value.IsNullOrEmpty())
                {
                    throw new ApiUserTokenInvalidException("Missing \"name\" claim in token");
                }
                // A claim that still has the default issuer carries no issuer from the token, so
                // it is rejected.
                if (nameClaim.OriginalIssuer == ClaimsIdentity.DefaultIssuer)
                {
                    throw new ApiUserTokenInvalidException("Missing \"issuer\" for claims in token");
                }
                // The name claim is copied under the standard Name type with its original issuer
                // kept. The user's id is then added under the same claim type that Authenticate
                // uses.
                identity.AddClaim(new Claim(ClaimTypes.Name, nameClaim.Value, nameClaim.Type, nameClaim.OriginalIssuer));
                identity.AddClaim(new Claim("http://schemas.garmefen.com/2018/6/security/UniqueIdentifier", user.Id.ToString()));
                
                _logger.ForContext("UserName", identity.UserName())
                    .ForContext("DisplayName", identity.DisplayName())
                    .ForContext("Email", identity.Email())
                    .Debug("API user token authenticated successfully");

                var ticket = new AuthenticationTicket(identity, new AuthenticationProperties { IsPersistent = false  });

                return ticket;
            }
        }

        private static string GetApiUserName(string bearerToken)
        {
            // The as-cast gives null for any token other than a JwtSecurityToken, and the method
            // then returns null.
            var token = new JwtSecurityTokenHandler().ReadToken(bearerToken) as JwtSecurityToken;
            return token?.Claims?.FirstOrDefault(c => c.Type == "client_id")?.Value;
        }

        // Checks the password against the user's stored salt, hash and iteration count through the
        // injected hasher.
        private bool ValidatePassword(ApiUser user, string password)
        {
            return _passwordHasher.Verify(password,
                new HashInformation(user.Salt, user.PasswordHash, user.Iterations));
        }
    }

    public class ApiUserNotFoundException : Exception
    {
        public ApiUserNotFoundException(string username) : base($"API user {username} was not found")
        {
        }
    }

    public class ApiUserTokenInvalidException : Exception
    {
        public ApiUserTokenInvalidException(string reason) : base(reason)
        {
        }
    }

    public class ApiUserNotCompatibleWithDynamicSecurityLoginException : Exception
    {
        public ApiUserNotCompatibleWithDynamicSecurityLoginException() :
            base($"This API user is not compatible with dynamic security login, please use a new API user.")
        {
        }
    }
}
