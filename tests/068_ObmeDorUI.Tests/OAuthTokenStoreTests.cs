using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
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
        [Fact]
        public void AnalysisServicesTokenProviderResolvesOverTheJoinedTokenStores()
        {
            var builder = new ContainerBuilder();
            builder.RegisterAttributedClasses(typeof(AnalysisServicesOAuthTokenProvider).Assembly, typeof(IOAuthTokenRefreshQueue).Assembly);
            builder.RegisterInstance(Mock.Of<IDatabaseConfigurationStore>());
            builder.RegisterInstance(Mock.Of<IServerNameChecker>());
            builder.RegisterInstance(Mock.Of<IServiceBus>());
            builder.RegisterInstance(Mock.Of<ICacheProvider>());
            builder.RegisterInstance(Mock.Of<IHttpClientFactory>());
            builder.RegisterInstance(Mock.Of<Pelvazo.Time.IClock>());
            builder.RegisterInstance(Mock.Of<IClock>());
            var container = builder.Build();

            Assert.IsType<AnalysisServicesOAuthTokenProvider>(container.Resolve<IAnalysisServicesOAuthTokenProvider>());
            Assert.IsType<CachingDataSourceOAuthTokensStore>(container.Resolve<ICachingOAuthTokensRepository>());
            Assert.IsType<SqlDataSourceOAuthTokensStore>(container.Resolve<IOAuthTokensRepository>());
        }

        [Fact]
        public void RevokingDropsTheCachedTokensAndTellsTheOtherServers()
        {
            var id = new OAuthTokenId(Guid.NewGuid());
            var cached = new Dictionary<string, object>();
            var cache = new Mock<ICacheManager>();
            cache.Setup(c => c[It.IsAny<string>()]).Returns((string k) => cached.TryGetValue(k, out var v) ? v : null);
            cache.Setup(c => c.Insert(It.IsAny<string>(), It.IsAny<object>(), It.IsAny<PelvazoCacheDependency>())).Callback((string k, object v, PelvazoCacheDependency _) => cached[k] = v);
            cache.Setup(c => c.Remove(It.IsAny<string>())).Callback((string k) => cached.Remove(k));
            var tokens = new OAuthTokens(new AccessToken("a"), 3600, new RefreshToken("r"), null, DateTime.UtcNow);
            var inner = new Mock<IOAuthTokensRepository>();
            inner.SetupSequence(r => r.GetOAuthTokens(id))
                .Returns(new UserAuthorizedTokens(tokens, Maybe<OAuthUser>.Nothing, Instant.MinValue, "", new Version(1, 0)))
                .Returns(new UserAuthorizedTokens(tokens, Maybe<OAuthUser>.Nothing, Instant.MinValue, "", new Version(1, 0), Revoked: true));
            var bus = new Mock<IServiceBus>();
            var store = new CachingDataSourceOAuthTokensStore(inner.Object, Mock.Of<IServerNameChecker>(), bus.Object,
                Mock.Of<ICacheProvider>(p => p.Shared == cache.Object));

            Assert.False(store.GetOAuthTokens(id).Revoked);
            Assert.False(store.GetOAuthTokens(id).Revoked);
            store.RevokeToken(id);

            Assert.True(store.GetOAuthTokens(id).Revoked);
            inner.Verify(r => r.RevokeToken(id));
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
            var judge = Mock.Of<IIsOAuthEnabledJudge>(j => j.OAuthEnabled(It.IsAny<IDataSourceCapabilities>(),
                It.IsAny<IDataSourceSettingCollection>(), It.IsAny<IStoredFileStreamProvider>(), It.IsAny<bool>()) == true);
            var ruleSet = new DataSourceOAuthRuleSet(judge, repository.Object);

            bool? FirstRule(params OAuthTokenId[] ids) => ruleSet
                .GetRules(Mock.Of<IValidationContext>(), Mock.Of<IConfiguredDataSource>(d => d.OAuthTokens == ids))
                .First().Validate();

            Assert.True(FirstRule(granted));
            Assert.False(FirstRule(granted, revoked));
        }
    }
}
