/*
 * Builds and validates JSON web tokens with JwtTokenBuilder, which issues a token and, configured
 * the same way, checks one. Validate reports success through its return value and hands back the
 * claims principal through an out parameter. The tests cover HMAC shared secrets, RSA key pairs,
 * issuer and audience matching, and expiry, with an injected clock and a clock skew.
 * XmlAuthenticator tests sign a document with a key provider and check that any edit or a
 * different key breaks the signature.
 */
using System;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Xml.Linq;
using Pelvazo.Time;
using Xunit;

namespace Pelvazo.Cryptography.Tests
{
    public class TokenTests
    {
        /// <summary>
        /// An IClock frozen at a given instant, so a token can be issued as if at a past time. Wait
        /// returns at once.
        /// </summary>
        private class FixedClock : IClock
        {
            public FixedClock(DateTime utcNow) => UtcNow = utcNow;
            public DateTime UtcNow { get; }
            public DateTime LocalTime => UtcNow.ToLocalTime();
            public void Wait(int milliseconds) { }
        }

        [Fact]
        public void A_token_signed_with_a_shared_secret_validates_with_it_and_carries_the_user_and_claims()
        {
            var token = new JwtTokenBuilder()
                .HavingIssuer("portal").HavingAudience("gateway")
                .HavingUserId("alice")
                .HavingClaims(new[] { new Claim("role", "viewer"), new Claim("role", "designer") })
                .WithHmacSecretKey("short-secret")
                .Generate();

            var validator = new JwtTokenBuilder().HavingIssuer("portal").HavingAudience("gateway").WithHmacSecretKey("short-secret");
            Assert.True(validator.Validate(token, out var principal));
            Assert.Equal("alice", principal.FindFirst(ClaimTypes.NameIdentifier).Value);
            // Two role claims go in, yet the validated principal holds a single Role claim, the
            // last one, "designer".
            Assert.Equal("designer", Assert.Single(principal.FindAll(ClaimTypes.Role)).Value);

            // A different secret fails and leaves principal null. A different audience also fails.
            // Generate with nothing configured throws.
            Assert.False(new JwtTokenBuilder().HavingIssuer("portal").HavingAudience("gateway").WithHmacSecretKey("other-secret").Validate(token, out principal));
            Assert.Null(principal);
            Assert.False(new JwtTokenBuilder().HavingIssuer("portal").HavingAudience("elsewhere").WithHmacSecretKey("short-secret").Validate(token, out _));
            Assert.Throws<InvalidOperationException>(() => new JwtTokenBuilder().Generate());
        }

        [Fact]
        public void A_token_past_its_expiry_fails_unless_lifetime_is_not_checked()
        {
            // The token is issued two days ago with a one-day expiry, so it expired a day ago. A
            // two-day clock skew covers that gap, and skipping the lifetime check ignores it.
            var issued = DateTime.UtcNow.AddDays(-2);
            var token = new JwtTokenBuilder()
                .WithClock(new FixedClock(issued))
                .HavingExpiry(TimeSpan.FromDays(1))
                .WithHmacSecretKey("secret")
                .Generate();

            Assert.False(new JwtTokenBuilder().WithHmacSecretKey("secret").Validate(token, out _));
            Assert.True(new JwtTokenBuilder().WithHmacSecretKey("secret").WithoutLifetimeValidationCheck().Validate(token, out _));
            Assert.True(new JwtTokenBuilder().WithHmacSecretKey("secret").Validate(token, out _, clockSkew: TimeSpan.FromDays(2)));
            // A negative number of expiry days is refused when set.
            Assert.Throws<ArgumentException>(() => new JwtTokenBuilder().HavingExpiryDays(-1));
        }

        [Fact]
        public void A_token_signed_with_an_RSA_private_key_validates_with_the_public_key_only()
        {
            using var rsa = new RSACryptoServiceProvider(2048);
            // The private key XML is exported with true, so it includes the private parameters.
            var token = new JwtTokenBuilder().HavingUserId("bob").WithRsaPrivateKeyXml(rsa.ToXmlString(true)).Generate();

            // Validation needs only the public key. Another pair's public key fails. Generate with
            // a public key alone throws, since signing needs the private part.
            Assert.True(new JwtTokenBuilder().WithRsaPublicKeyXml(rsa.ToXmlString(false)).Validate(token, out var principal));
            // The user id set with HavingUserId is read back under ClaimTypes.Name here, while the
            // HMAC test reads it under ClaimTypes.NameIdentifier.
            Assert.Equal("bob", principal.FindFirst(ClaimTypes.Name).Value);
            using var other = new RSACryptoServiceProvider(2048);
            Assert.False(new JwtTokenBuilder().WithRsaPublicKeyXml(other.ToXmlString(false)).Validate(token, out _));
            Assert.Throws<InvalidOperationException>(() => new JwtTokenBuilder().WithRsaPublicKeyXml(rsa.ToXmlString(false)).Generate());
        }

        [Fact]
        public void A_signed_document_keeps_a_valid_signature_only_while_unchanged()
        {
            var authenticator = new XmlAuthenticator(new BasicKeyProvider("licence-key"));
            var document = XDocument.Parse("<Licence><Users>25</Users></Licence>");

            authenticator.Sign(document);
            // Sign stores the signature in a root attribute named "signature". The attribute is
            // still there after a successful check.
            Assert.NotNull(document.Root.Attribute("signature"));
            Assert.True(authenticator.HasValidSignature(document));
            Assert.NotNull(document.Root.Attribute("signature"));

            // The XDocument copy constructor makes a deep copy, so editing the copy leaves the
            // signed original unchanged.
            var tampered = new XDocument(document);
            tampered.Root.Element("Users").Value = "250";
            Assert.False(authenticator.HasValidSignature(tampered));
            Assert.False(new XmlAuthenticator(new BasicKeyProvider("another-key")).HasValidSignature(document));
            // A document with the same content that was never signed has no valid signature.
            Assert.False(authenticator.HasValidSignature(XDocument.Parse("<Licence><Users>25</Users></Licence>")));
        }

        [Fact]
        public void A_signed_document_signed_again_after_an_edit_has_a_valid_signature()
        {
            var authenticator = new XmlAuthenticator(new BasicKeyProvider("licence-key"));
            var document = XDocument.Parse("<Licence><Users>25</Users></Licence>");
            authenticator.Sign(document);

            document.Root.Element("Users").Value = "30";
            // Re-signing after the edit produces a signature that matches the new content, even
            // though the document already held an earlier signature.
            authenticator.Sign(document);

            Assert.True(authenticator.HasValidSignature(document));
        }
    }
}
