/*
 * SQL store for OAuth token rows, one row per token id. CreatePendingTokens inserts a row in
 * Pending status that holds the encrypted PKCE code verifier. SetInitialTokens later fills in the
 * encrypted access and refresh tokens, the user, the settings and the version, and marks the row
 * Granted or Revoked. SetRefreshedTokens replaces the token values, and RevokeToken flips the
 * status. Each call opens its own context. Missing rows raise StoredTokensNotFoundException, and
 * reading tokens from a row that is not yet granted raises TokensNotAuthenticatedException.
 * DeleteUnusedTokens removes rows that are at least a day old and absent from a keep list.
 */
using NodaTime;
using NodaTime.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql;
using Pelvazo.Collections;
using Pelvazo.Cryptography;
using Pelvazo.Cryptography.Bouncy;
using Pelvazo.JsonSerialization;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Utilities;
using OAuthTokens = GarmeFen.Core.Persistence.Sql.OAuthTokens;
using DomainOAuthTokens = GarmeFen.Core.OAuthTokens.OAuthTokens;

namespace ObmeDor.UI.DataSource.OAuth
{
    [SingleInstance(As = new[] { typeof(IOAuthTokensRepository) })]
    public class SqlDataSourceOAuthTokensStore : IOAuthTokensRepository
    {
        private readonly ZentaRelConnector zentaRelConnector;
        private readonly IClock clock;
        private readonly IKeyProvider keyProvider;

        // these aren't enums to avoid user running migrations
        private static readonly string TokensGrantedStatus = "Granted";
        // Status values: CreatePendingTokens writes Pending, SetInitialTokens writes Granted or
        // Revoked, and RevokeToken writes Revoked.
        private static readonly string TokensPendingStatus = "Pending";
        private static readonly string TokensRevokedStatus = "Revoked";

        public SqlDataSourceOAuthTokensStore(ZentaRelConnector zentaRelConnector, IClock clock,
            IKeyProvider keyProvider)
        {
            this.zentaRelConnector = zentaRelConnector;
            this.clock = clock;
            this.keyProvider = keyProvider;
        }

        public UserAuthorizedTokens GetOAuthTokens(OAuthTokenId tokenId)
        {
            using var context = zentaRelConnector.FetchContext();
            var tokens = context.OAuthTokens.SingleOrDefaultIfMore(t => t.Id == (Guid)tokenId);
            return tokens.Safe(ToDomainTokens) ??
                   // we expect to only reference the store after the row already exists
                   // config admins won't have reference to row until complete in UI
                   throw new StoredTokensNotFoundException((Guid)tokenId);
        }

        // Both reads go through ReadRow, so an unknown id throws rather than returning null.
        public string GetTokenName(OAuthTokenId tokenId) => ReadRow(tokenId, t => t.TokenName);

        public string GetTokenType(OAuthTokenId tokenId) => ReadRow(tokenId, t => t.ResourceType);

        // The grant fills in the pending row CreatePendingTokens wrote; tokens are stored encrypted.
        public void SetInitialTokens(UserAuthorizedTokens tokens, string tokenName, OAuthTokenId tokenId) =>
            UpdateRow(tokenId, row =>
            {
                row.TokenName = tokenName;
                WriteTokens(row, tokens.Tokens);
                // Stores only the user's display name, or null when the tokens carry no user.
                row.AuthenticatedUser = tokens.User.Select(u => u.DisplayName).OrNull();
                row.AuthenticatedSettings = tokens.AuthorizedSettings;
                row.OAuthVersion = tokens.Version.ToString();
                row.AuthenticationStatus = tokens.Revoked ? TokensRevokedStatus : TokensGrantedStatus;
            });

        public void SetRefreshedTokens(OAuthTokenId tokenId, DomainOAuthTokens refreshedToken) =>
            UpdateRow(tokenId, row => WriteTokens(row, refreshedToken));

        public void RevokeToken(OAuthTokenId tokenId) =>
            UpdateRow(tokenId, row => row.AuthenticationStatus = TokensRevokedStatus);

        // Opens a context, finds the row by id and applies the projection. The context is disposed
        // when the method returns.
        private T ReadRow<T>(OAuthTokenId tokenId, Func<OAuthTokens, T> read)
        {
            using var context = zentaRelConnector.FetchContext();
            var row = context.OAuthTokens.SingleOrDefaultIfMore(t => t.Id == (Guid)tokenId);
            return row == null ? throw new StoredTokensNotFoundException((Guid)tokenId) : read(row);
        }

        // Loads the row, applies the change and saves it in the same context. An unknown id throws
        // before anything is written.
        private void UpdateRow(OAuthTokenId tokenId, Action<OAuthTokens> update)
        {
            using var context = zentaRelConnector.FetchContext();
            var row = context.OAuthTokens.SingleOrDefaultIfMore(t => t.Id == (Guid)tokenId) ??
                      throw new StoredTokensNotFoundException((Guid)tokenId);
            update(row);
            context.SubmitChanges();
        }

        // Encrypts both tokens with the key provider before storing them. The expiry counts are
        // narrowed to nullable ints; an unchecked cast wraps values above int.MaxValue.
        private void WriteTokens(OAuthTokens row, DomainOAuthTokens tokens)
        {
            row.AccessToken = ((string)tokens.AccessToken).Encrypt(keyProvider);
            row.AccessTokenExpiresInSeconds = (int?)tokens.AccessTokenExpiresInSeconds;
            row.RefreshToken = ((string)tokens.RefreshToken).Encrypt(keyProvider);
            row.RefreshTokenExpiresInSeconds = (int?)tokens.RefreshTokenExpiresInSeconds;
            row.ReceivedTime = new DateTimeOffset(DateTime.SpecifyKind(tokens.ReceivedTime, DateTimeKind.Utc));
        }

        // A missing row or a null verifier both throw StoredTokensNotFoundException. Otherwise the
        // stored ciphertext is decrypted through EncryptedString with the same key provider.
        public string GetCodeVerifier(OAuthTokenId tokenId)
        {
            using var context = zentaRelConnector.FetchContext();
            var tokens = context.OAuthTokens.SingleOrDefaultIfMore(t => t.Id == (Guid)tokenId);
            var encryptedCodeVerifier = tokens?.CodeVerifier;
            if (encryptedCodeVerifier == null) throw new StoredTokensNotFoundException((Guid)tokenId);
            var decryptedCodeVerifier = new EncryptedString(keyProvider)
            {
                EncryptedValue = encryptedCodeVerifier
            };
            return decryptedCodeVerifier.Value;
        }

        // Inserts a fresh row with no tokens, only creation details, the resource type and the
        // encrypted verifier. Reusing an id that already exists depends on the table's key
        // constraint.
        public void CreatePendingTokens(
            Instant createdAt,
            string createdBy,
            string type,
            OAuthTokenId tokenId,
            string codeVerifier)
        {
            using var context = zentaRelConnector.FetchContext();
            var newRow = new OAuthTokens
            {
                Id = (Guid)tokenId,
                CreatedAt = createdAt.ToDateTimeOffset(),
                CreatedBy = createdBy,
                ResourceType = type,
                AuthenticationStatus = TokensPendingStatus,
                CodeVerifier = new EncryptedString(keyProvider, codeVerifier).EncryptedValue
            };
            context.OAuthTokens.InsertOnSubmit(newRow);
            context.SubmitChanges();
        }

        public IEnumerable<OAuthTokenId> DeleteUnusedTokens(IReadOnlyList<OAuthTokenId> tokensToKeep)
        {
            using var context = zentaRelConnector.FetchContext();
            // Every row is loaded and filtered in memory. Example: a row created 30 hours ago that
            // is not in the keep list is deleted, while one created 10 hours ago is kept even when
            // unreferenced, which leaves the rows of a login still in progress in place.
            var toDelete = context.OAuthTokens
                .AsEnumerable()
                .Where(t => !tokensToKeep.Select(tt => (Guid)tt).Contains(t.Id) &&
                            (clock.GetCurrentInstant().ToDateTimeOffset() - t.CreatedAt).TotalDays >= 1)
                .ToList();
            // Each selected row is looked up again by id in the same context and queued for
            // deletion. A single SubmitChanges then commits all of the deletions.
            toDelete.ForEach(t1 => context.OAuthTokens.DeleteOnSubmit(context.OAuthTokens.Single(t2 => t1.Id == t2.Id)));
            context.SubmitChanges();
            // The ids are projected lazily from the in-memory list, so enumerating them again does
            // not query the database.
            return toDelete.Select(t => new OAuthTokenId(t.Id));
        }

        // Decrypts both tokens and rebuilds the domain objects. The version string is parsed with
        // new Version, which matches the Version.ToString output written by SetInitialTokens. The
        // revoked flag is true only for the Revoked status.
        private UserAuthorizedTokens ToDomainTokens(OAuthTokens persisted)
        {
            var authenticatedSettings =
                GetAuthenticatedSettings(persisted) ?? throw new TokensNotAuthenticatedException(persisted.Id);
            var tokens = new DomainOAuthTokens(new AccessToken(persisted.AccessToken.Decrypt(keyProvider)),
                (uint)persisted.AccessTokenExpiresInSeconds.Value,
                new RefreshToken(persisted.RefreshToken.Decrypt(keyProvider)),
                (uint?)persisted.RefreshTokenExpiresInSeconds,
                persisted.ReceivedTime.Value.UtcDateTime);
            return new UserAuthorizedTokens(
                tokens,
                persisted.AuthenticatedUser.Safe(u => new OAuthUser(u)).Maybe(),
                persisted.CreatedAt.ToInstant(),
                authenticatedSettings,
                new Version(persisted.OAuthVersion),
                persisted.AuthenticationStatus == TokensRevokedStatus);
        }

        private static string GetAuthenticatedSettings(OAuthTokens persisted)
        {
            if (persisted.AuthenticationStatus != TokensGrantedStatus && persisted.AuthenticationStatus != TokensRevokedStatus) return null;
            return persisted.AuthenticatedSettings;
        }
    }

    /// <summary>
    /// Raised when a row exists but has not reached Granted or Revoked status.
    /// </summary>
    public class TokensNotAuthenticatedException : Exception
    {
        public TokensNotAuthenticatedException(Guid tokenId) : base($"OAuth tokens not yet authenticated for ID ({tokenId})")
        { }
    }

    /// <summary>
    /// Raised when no row exists for the id, or when a code verifier is requested but none is
    /// stored.
    /// </summary>
    public class StoredTokensNotFoundException : Exception
    {
        public StoredTokensNotFoundException(Guid tokenId) : base($"OAuth tokens not found in store for ID ({tokenId})")
        { }
    }
}
