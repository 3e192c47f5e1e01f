/*
 * Checks the portal's Entra ID user lookups over a mocked Graph access. Repeated searches for the
 * same name are served from the cache after one Graph call, and the Graph access is created only
 * once. A lookup that throws leaves nothing cached, so the next call asks Graph again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Security;
using Moq;
using Xunit;
using GraphUser = Microsoft.Graph.Models.User;

namespace GarmeFen.Core.Tests
{
    /// <summary>
    /// The Entra ID directory as the portal joins it: EntraIDMicrosoftGraphDirectoryAccess over the
    /// cached Graph access, which makes its Graph access from the security configuration. Graph
    /// itself (the host) is a mock here.
    /// </summary>
    public class EntraIdGraphDirectoryTests
    {
        /// <summary>
        /// Builds a fresh directory stack for each test, so no cached answer carries over between
        /// tests.
        /// </summary>
        private static (EntraIDMicrosoftGraphDirectoryAccess Directory, Mock<IMicrosoftGraphApiDirectoryAccess> Graph, Mock<IMicrosoftGraphApiDirectoryAccessFactory> Factory) Directory()
        {
            var config = Mock.Of<ISecurityConfiguration>(c => c.OpenIdConnectTenant == "contoso.onmicrosoft.com" && c.OpenIdConnectClientId == "app" && c.OpenIdConnectAppKey == "key");
            var graph = new Mock<IMicrosoftGraphApiDirectoryAccess>();
            var factory = new Mock<IMicrosoftGraphApiDirectoryAccessFactory>();
            // The factory answers only for the configured tenant, client id and key with a null
            // last argument, so the cached access must pass exactly these values.
            factory.Setup(f => f.Create("contoso.onmicrosoft.com", "app", "key", null)).Returns(graph.Object);
            // The same configuration feeds both layers, which is where the tenant later shown as
            // the original issuer comes from.
            return (new EntraIDMicrosoftGraphDirectoryAccess(config, new CachedMicrosoftGraphApiDirectoryAccess(config, factory.Object)), graph, factory);
        }

        [Fact]
        public async Task AUserSearchAsksGraphOnceAndMapsTheUsers()
        {
            var (directory, graph, factory) = Directory();
            graph.Setup(g => g.FindAllUsersAsync("ann", It.IsAny<CancellationToken>()))
                 .ReturnsAsync(new List<GraphUser> { new() { Id = "oid-1", DisplayName = "Ann Lee", UserPrincipalName = "ann@contoso.com", OtherMails = new List<string> { "ann@home.example" } } });

            // Two identical searches: the second must be answered from the cache.
            var first = (await directory.FindPelvazoUsersByName("ann", CancellationToken.None)).Single();
            var second = (await directory.FindPelvazoUsersByName("ann", CancellationToken.None)).Single();

            // The full name is the display name followed by the principal name in parentheses.
            Assert.Equal("Ann Lee (ann@contoso.com)", first.FullName);
            // The id is a ClaimsId that carries the Graph object id and, as its original issuer,
            // the configured tenant.
            Assert.Equal("oid-1", ((ClaimsId)first.Id).ObjectId);
            Assert.Equal("contoso.onmicrosoft.com", ((ClaimsId)first.Id).OriginalIssuer);
            Assert.Equal(first.FullName, second.FullName);
            // One Graph call for two searches shows that the second result came from the cache.
            graph.Verify(g => g.FindAllUsersAsync("ann", It.IsAny<CancellationToken>()), Times.Once);
            // Create runs once across both searches, so the Graph access is made once and then
            // reused.
            factory.Verify(f => f.Create(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>()), Times.Once);
        }

        [Fact]
        public async Task AFailedLookupIsNotKeptSoTheNextCallAsksGraphAgain()
        {
            var (directory, graph, _) = Directory();
            // The first call throws a timeout and the second returns the user.
            graph.SetupSequence(g => g.GetUserByNameAsync("bob@contoso.com", It.IsAny<CancellationToken>()))
                 .ThrowsAsync(new TimeoutException())
                 .ReturnsAsync(new GraphUser { Id = "oid-2", DisplayName = "Bob", UserPrincipalName = "bob@contoso.com" });

            // The timeout reaches the caller unchanged.
            await Assert.ThrowsAsync<TimeoutException>(() => directory.GetPelvazoUser("bob@contoso.com", CancellationToken.None));
            var user = await directory.GetPelvazoUser("bob@contoso.com", CancellationToken.None);

            Assert.Equal("Bob (bob@contoso.com)", user.FullName);
            // A second Graph call shows that the failure was not cached in place of a result.
            graph.Verify(g => g.GetUserByNameAsync("bob@contoso.com", It.IsAny<CancellationToken>()), Times.Exactly(2));
        }
    }
}
