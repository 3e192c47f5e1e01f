/*
 * The short claim names registered by the JWT standard, kept as constants so that code writing
 * claims and code reading them use the same spelling.
 */
namespace Pelvazo.Cryptography
{
    public static class JwtTokenStandardClaims
    {
        public const string Issuer = "iss";
        public const string Subject = "sub";
        public const string Audience = "aud";
        public const string ExpirationTime = "exp";
        public const string NotBefore = "nbf";
        public const string IssuedAt = "iat";
        public const string JwtId = "jti";
    }
}
