/*
 * Tests the OAuth token path for data sources. It covers refreshing Analysis Services tokens near
 * expiry against a stub sign-in endpoint, a rejected refresh surfacing as an exception, revocation
 * through the caching token store, and the data source OAuth rule that fails on a revoked token.
 * The first two tests build a container from the attributed classes of two assemblies and supply
 * the repository, clock, HTTP client and cache as instances, so the provider reads tokens through
 * the caching store wiring the container sets up. The HTTP handlers are stubs that record or
 * reject requests without any network access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Persistence;
using Moq;
using NodaTime;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.OAuth;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.DataSourceMetadata.Validation;
using ObmeDor.UI.ModelServers;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.ServiceBus.Api;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class OAuthTokenStoreTests
    {
        /// <summary>
        /// Stub handler that records each request as its URI plus form body and answers every
        /// request with a fresh access token, a new refresh token and a one-hour lifetime.
        /// </summary>
        private class SignInEndpoint : HttpMessageHandler
        {
            public readonly List<string> Requests = new();

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Requests.Add(request.RequestUri + " " + await request.Content.ReadAsStringAsync());
                return new HttpResponseMessage(HttpStatusCode.OK)
                {
                    Content = new StringContent("{\"access_token\":\"fresh\",\"refresh_token\":\"r2\",\"expires_in\":3600}")
                };
            }
        }

        [Fact]
        public void AnalysisServicesTokensAboutToExpireAreRefreshedAtTheSignInEndpointAndOthersHandedOutAsStored()
        {
            var now = new DateTime(2026, 6, 1, 10, 0, 0, DateTimeKind.Utc);
            var expiring = new OAuthTokenId(Guid.NewGuid());
            var valid = new OAuthTokenId(Guid.NewGuid());
            // Local helper: a stored token with a 3600-second lifetime and refresh token r1,
            // received at the given time.
            UserAuthorizedTokens Stored(DateTime received) => new(new OAuthTokens(new AccessToken("stored"), 3600, new RefreshToken("r1"), null, received),
                Maybe<OAuthUser>.Nothing, Instant.MinValue, "", new Version(1, 0));
            // The SQL store's rows, read through the caching store as the container joins them.
            var rows = new Mock<IOAuthTokensRepository>();
            // Received 59.5 minutes before now, so 30 seconds of its hour remain and it is
            // expected to be refreshed.
            rows.Setup(r => r.GetOAuthTokens(expiring)).Returns(Stored(now.AddMinutes(-59.5)));
            // Received 30 minutes before now, with half its hour left, so it is expected back as
            // stored.
            rows.Setup(r => r.GetOAuthTokens(valid)).Returns(Stored(now.AddMinutes(-30)));
            rows.Setup(r => r.GetTokenType(It.IsAny<OAuthTokenId>())).Returns("PowerBi");
            var endpoint = new SignInEndpoint();
            var builder = new ContainerBuilder();
            builder.RegisterAttributedClasses(typeof(AnalysisServicesOAuthTokenProvider).Assembly, typeof(IOAuthTokenRefreshQueue).Assembly);
            builder.RegisterInstance(rows.Object);
            builder.RegisterInstance(Mock.Of<IServerNameChecker>());
            builder.RegisterInstance(Mock.Of<IServiceBus>());
            // The shared cache is a bare mock, so its reads return defaults and every lookup falls
            // through to the repository rows.
            builder.RegisterInstance(Mock.Of<ICacheProvider>(p => p.Shared == new Mock<ICacheManager>().Object));
            // Every named HTTP client sends through the recording endpoint.
            builder.RegisterInstance(Mock.Of<IHttpClientFactory>(f => f.CreateClient(It.IsAny<string>()) == new HttpClient(endpoint)));
            // The provider's clock is fixed at now, so the remaining lifetimes above are exact.
            builder.RegisterInstance(Mock.Of<Pelvazo.Time.IClock>(c => c.UtcNow == now));
            var provider = builder.Build().Resolve<IAnalysisServicesOAuthTokenProvider>();

            // .Result blocks on each task and the calls run in order, so the only request recorded
            // belongs to the expiring token.
            var refreshed = provider.FreshTokens(expiring, CancellationToken.None).Result;
            var kept = provider.FreshTokens(valid, CancellationToken.None).Result;

            // The refreshed tokens carry the endpoint's values and take the clock's time as their
            // received time.
            Assert.Equal(("fresh", "r2", now), ((string)refreshed.AccessToken, (string)refreshed.RefreshToken, refreshed.ReceivedTime));
            Assert.Equal("stored", (string)kept.AccessToken);
            // Exactly one request was made; the token that was still valid caused no call.
            var request = Assert.Single(endpoint.Requests);
            Assert.StartsWith("https://login.microsoftonline.com/common/oauth2/v2.0/token ", request);
            // The refresh is a form post with grant_type refresh_token and the stored refresh
            // token r1.
            Assert.Contains("grant_type=refresh_token&refresh_token=r1", request);
        }

        /// <summary>
        /// Stub handler that answers every request with 400 and an invalid_grant error body.
        /// </summary>
        private class RejectingSignInEndpoint : HttpMessageHandler
        {
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
                Task.FromResult(new HttpResponseMessage(HttpStatusCode.BadRequest)
                {
                    Content = new StringContent("{\"error\":\"invalid_grant\",\"error_description\":\"The refresh token has expired.\"}")
                });
        }

        [Fact]
        public async Task AnalysisServicesTokensWhoseRefreshTheSignInEndpointRejectsFailToRefreshInsteadOfComingBackEmpty()
        {
            var now = new DateTime(2026, 6, 1, 10, 0, 0, DateTimeKind.Utc);
            var expiring = new OAuthTokenId(Guid.NewGuid());
            var rows = new Mock<IOAuthTokensRepository>();
            // Received two hours ago with a one-hour lifetime, so the token has already expired
            // and a refresh is attempted.
            rows.Setup(r => r.GetOAuthTokens(expiring)).Returns(new UserAuthorizedTokens(
                new OAuthTokens(new AccessToken("stored"), 3600, new RefreshToken("r1"), null, now.AddHours(-2)),
                Maybe<OAuthUser>.Nothing, Instant.MinValue, "", new Version(1, 0)));
            rows.Setup(r => r.GetTokenType(It.IsAny<OAuthTokenId>())).Returns("PowerBi");
            var builder = new ContainerBuilder();
            builder.RegisterAttributedClasses(typeof(AnalysisServicesOAuthTokenProvider).Assembly, typeof(IOAuthTokenRefreshQueue).Assembly);
            builder.RegisterInstance(rows.Object);
            builder.RegisterInstance(Mock.Of<IServerNameChecker>());
            builder.RegisterInstance(Mock.Of<IServiceBus>());
            builder.RegisterInstance(Mock.Of<ICacheProvider>(p => p.Shared == new Mock<ICacheManager>().Object));
            builder.RegisterInstance(Mock.Of<IHttpClientFactory>(f => f.CreateClient(It.IsAny<string>()) == new HttpClient(new RejectingSignInEndpoint())));
            builder.RegisterInstance(Mock.Of<Pelvazo.Time.IClock>(c => c.UtcNow == now));
            var provider = builder.Build().Resolve<IAnalysisServicesOAuthTokenProvider>();

            // When the endpoint rejects the refresh, the provider must throw HttpRequestException
            // rather than return empty tokens.
            await Assert.ThrowsAsync<HttpRequestException>(() => provider.FreshTokens(expiring, CancellationToken.None));
        }

        [Fact]
        public void RevokingDropsTheCachedTokensAndTellsTheOtherServers()
        {
            var id = new OAuthTokenId(Guid.NewGuid());
            // A dictionary backs the cache mock, so inserts, reads and removals behave like a real
            // cache.
            var cached = new Dictionary<string, object>();
            var cache = new Mock<ICacheManager>();
            cache.Setup(c => c[It.IsAny<string>()]).Returns((string k) => cached.TryGetValue(k, out var v) ? v : null);
            cache.Setup(c => c.Insert(It.IsAny<string>(), It.IsAny<object>(), It.IsAny<PelvazoCacheDependency>())).Callback((string k, object v, PelvazoCacheDependency _) => cached[k] = v);
            cache.Setup(c => c.Remove(It.IsAny<string>())).Callback((string k) => cached.Remove(k));
            var tokens = new OAuthTokens(new AccessToken("a"), 3600, new RefreshToken("r"), null, DateTime.UtcNow);
            var inner = new Mock<IOAuthTokensRepository>();
            // The repository returns unrevoked tokens on its first read and revoked ones on its
            // second.
            inner.SetupSequence(r => r.GetOAuthTokens(id))
                .Returns(new UserAuthorizedTokens(tokens, Maybe<OAuthUser>.Nothing, Instant.MinValue, "", new Version(1, 0)))
                .Returns(new UserAuthorizedTokens(tokens, Maybe<OAuthUser>.Nothing, Instant.MinValue, "", new Version(1, 0), Revoked: true));
            var bus = new Mock<IServiceBus>();
            var store = new CachingDataSourceOAuthTokensStore(inner.Object, Mock.Of<IServerNameChecker>(), bus.Object,
                Mock.Of<ICacheProvider>(p => p.Shared == cache.Object));

            // The second read must come from the cache; had it reached the repository, it would
            // get the revoked tokens and fail.
            Assert.False(store.GetOAuthTokens(id).Revoked);
            Assert.False(store.GetOAuthTokens(id).Revoked);
            // Revoking must drop the cached entry, or the next read would still return the cached
            // unrevoked tokens.
            store.RevokeToken(id);

            // This read misses the cache and reaches the repository's second, revoked answer.
            Assert.True(store.GetOAuthTokens(id).Revoked);
            inner.Verify(r => r.RevokeToken(id));
            // Other servers are told through a broadcast token-changed event carrying this token
            // id.
            bus.Verify(b => b.Broadcast(It.Is<ObmeDor.UI.DataSource.OAuth.IOAuthTokenChangedEvent>(e => e.TokenId.Equals(id))));
        }

        [Fact]
        public void ADataSourceWithARevokedTokenFailsItsFirstOAuthRule()
        {
            var granted = new OAuthTokenId(Guid.NewGuid());
            var revoked = new OAuthTokenId(Guid.NewGuid());
            var tokens = new OAuthTokens(new AccessToken("a"), 3600, new RefreshToken("r"), null, DateTime.UtcNow);
            var repository = new Mock<ICachingOAuthTokensRepository>();
            repository.Setup(r => r.GetOAuthTokens(granted))
                .Returns(new UserAuthorizedTokens(tokens, Maybe<OAuthUser>.Nothing, Instant.MinValue, "", new Version(1, 0)));
            repository.Setup(r => r.GetOAuthTokens(revoked))
                .Returns(new UserAuthorizedTokens(tokens, Maybe<OAuthUser>.Nothing, Instant.MinValue, "", new Version(1, 0), Revoked: true));
            // OAuth is judged enabled for every data source, so the rule set always produces its
            // OAuth rules.
            var judge = Mock.Of<IIsOAuthEnabledJudge>(j => j.OAuthEnabled(It.IsAny<IDataSourceCapabilities>(),
                It.IsAny<IDataSourceSettingCollection>(), It.IsAny<IStoredFileStreamProvider>(), It.IsAny<bool>()) == true);
            var ruleSet = new DataSourceOAuthRuleSet(judge, repository.Object);

            // Local helper: builds the rules for a data source holding the given token ids and
            // validates only the first rule.
            bool? FirstRule(params OAuthTokenId[] ids) => ruleSet
                .GetRules(Mock.Of<IValidationContext>(), Mock.Of<IConfiguredDataSource>(d => d.OAuthTokens == ids))
                .First().Validate();

            Assert.True(FirstRule(granted));
            // A single revoked token among the data source's tokens is enough to fail the rule.
            Assert.False(FirstRule(granted, revoked));
        }
    }
}
