/*
 * Checks that the metadata key provider built for `AzureAdMiddlewareFactory` retries its fetch on
 * the next read after a failed first fetch.
 */
using System;
using GarmeFen.Portal.Owin.Authentication;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class AzureAdMiddlewareFactoryTests
    {
        [Fact]
        public void AFailedFirstMetadataFetchIsTriedAgainOnTheNextRead()
        {
            var keys = MetadataOnSecondFetch.KeyProvider(typeof(AzureAdMiddlewareFactory));

            Assert.ThrowsAny<Exception>(() => keys.Issuer);
            Assert.Equal("https://sts.example.com/tenant/", keys.Issuer);
        }
    }
}
