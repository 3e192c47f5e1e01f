using NodaTime;
using NodaTime.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence.Sql;
using Pelvazo.Collections;
using Pelvazo.Cryptography;
using Pelvazo.Cryptography.Bouncy;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.DataSources.OAuth;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.DataSources;
using Pelvazo.Utilities;
using OAuthTokens = GarmeFen.Core.Persistence.Sql.OAuthTokens;
using DomainOAuthTokens = ObmeDor.Core.DataSources.OAuth.OAuthTokens;

namespace ObmeDor.UI.DataSource.OAuth
{
    public class SqlDataSourceOAuthTokensStore : ISqlDataSourceOAuthTokensStore
    {
        private readonly ZentaRelConnector zentaRelConnector;
        private readonly IClock clock;
        private readonly IDataSourceSettingCollectionSerializationConverter settingCollectionSerializationConverter;
        private readonly IKeyProvider keyProvider;

        // these aren't enums to avoid user running migrations
        private static readonly string TokensGrantedStatus = "Granted";
        private static readonly string TokensPendingStatus = "Pending";

        public SqlDataSourceOAuthTokensStore(ZentaRelConnector zentaRelConnector, IClock clock,
            IDataSourceSettingCollectionSerializationConverter settingCollectionSerializationConverter,
            IKeyProvider keyProvider)
        {
            this.zentaRelConnector = zentaRelConnector;
            this.clock = clock;
            this.settingCollectionSerializationConverter = settingCollectionSerializationConverter;
            this.keyProvider = keyProvider;
        }

        public UserAuthorizedTokens GetOAuthTokens(OAuthTokenId tokenId)
        {
            using var context = zentaRelConnector.FetchContext();
            // Returns null rather than throwing when several rows match, which is then reported as
            // not found.
            var tokens = context.OAuthTokens.SingleOrDefaultIfMore(t => t.Id == (Guid)tokenId);
            return tokens.Safe(ToDomainTokens) ??
                   // we expect to only reference the store after the row already exists
                   // config admins won't have reference to row until complete in UI
                   throw new StoredTokensNotFoundException((Guid)tokenId);
        }

        public string GetCodeVerifier(OAuthTokenId tokenId)
        {
            using var context = zentaRelConnector.FetchContext();
            var tokens = context.OAuthTokens.SingleOrDefaultIfMore(t => t.Id == (Guid)tokenId);
            var encryptedCodeVerifier = tokens?.CodeVerifier;
            // A row without a verifier is reported the same as a missing row.
            if (encryptedCodeVerifier == null) throw new StoredTokensNotFoundException((Guid)tokenId);
            var decryptedCodeVerifier = new EncryptedString(keyProvider)
            {
                EncryptedValue = encryptedCodeVerifier
            };
            return decryptedCodeVerifier.Value;
        }

        public void CreatePendingTokens(
            Instant createdAt,
            string createdBy,
            string dataSourceType,
            OAuthTokenId tokenId,
            string codeVerifier)
        {
            using var context = zentaRelConnector.FetchContext();
            // Pending rows hold only the encrypted verifier; tokens and settings are filled in
            // when the grant completes.
            var newRow = new OAuthTokens
            {
                Id = (Guid)tokenId,
                CreatedAt = createdAt.ToDateTimeOffset(),
                CreatedBy = createdBy,
                DataSourceType = dataSourceType,
                AuthenticationStatus = TokensPendingStatus,
                CodeVerifier = new EncryptedString(keyProvider, codeVerifier).EncryptedValue
            };
            context.OAuthTokens.InsertOnSubmit(newRow);
            context.SubmitChanges();
        }

        public IEnumerable<OAuthTokenId> DeleteUnusedTokens(IReadOnlyList<OAuthTokenId> tokensToKeep)
        {
            using var context = zentaRelConnector.FetchContext();
            // Loads the whole table into memory and filters there; a row is removed only if
            // unreferenced and at least one day old, e.g. created 25 hours ago qualifies, 23 hours
            // ago does not.
            var toDelete = context.OAuthTokens
                .AsEnumerable()
                .Where(t => !tokensToKeep.Select(tt => (Guid)tt).Contains(t.Id) &&
                            (clock.GetCurrentInstant().ToDateTimeOffset() - t.CreatedAt).TotalDays >= 1)
                .ToList();
            // Each row is re-fetched by id in this context so the delete is tracked on submit.
            toDelete.ForEach(t1 => context.OAuthTokens.DeleteOnSubmit(context.OAuthTokens.Single(t2 => t1.Id == t2.Id)));
            context.SubmitChanges();
            // Built from the list already loaded, so it reflects what was submitted for deletion.
            return toDelete.Select(t => new OAuthTokenId(t.Id));
        }

        private UserAuthorizedTokens ToDomainTokens(OAuthTokens persisted)
        {
            // Only a Granted row converts; a pending one throws rather than returning partial
            // tokens.
            var authenticatedSettings =
                GetAuthenticatedSettings(persisted) ?? throw new TokensNotAuthenticatedException(persisted.Id);
            var tokens = new DomainOAuthTokens(new AccessToken(persisted.AccessToken.Decrypt(keyProvider)),
                (uint)persisted.AccessTokenExpiresInSeconds.Value,
                new RefreshToken(persisted.RefreshToken.Decrypt(keyProvider)),
                (uint?)persisted.RefreshTokenExpiresInSeconds,
                persisted.ReceivedTime.Value.UtcDateTime);
            var settings = new DataSourceLastAuthorizedOAuthSettings(new Version(persisted.OAuthVersion),
                settingCollectionSerializationConverter.ToDomainModel(authenticatedSettings));
            return new UserAuthorizedTokens(
                tokens,
                persisted.AuthenticatedUser.Safe(u => new OAuthUser(u)),
                persisted.CreatedAt.ToInstant(),
                settings);
        }

        private static SDataSourceSettingCollection GetAuthenticatedSettings(OAuthTokens persisted)
        {
            // Null marks the tokens as not yet authenticated to the caller.
            if (persisted.AuthenticationStatus != TokensGrantedStatus) return null;
            return persisted.AuthenticatedSettings.PelvazoFromPersistedJson<SDataSourceSettingCollection>();
        }
    }

    public class TokensNotAuthenticatedException : Exception
    {
        public TokensNotAuthenticatedException(Guid tokenId) : base($"OAuth tokens not yet authenticated for ID ({tokenId})")
        { }
    }

    public class StoredTokensNotFoundException : Exception
    {
        public StoredTokensNotFoundException(Guid tokenId) : base($"OAuth tokens not found in store for ID ({tokenId})")
        { }
    }
}
