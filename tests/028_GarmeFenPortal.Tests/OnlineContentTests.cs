/*
 * Tests how the latest-online-content provider picks a version for a content key from the
 * service's metadata list, with the asked status deciding whether testing versions count. It also
 * verifies that the shared cache's online content entry is removed three times over the three
 * lookups.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalveDor.Core.ContentModels.V2;
using GarmeFen.Portal.Helpers.OnlineContent;
using Moq;
using Pelvazo.Caching;
using Pelvazo.Web.Core.OnlineContent;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    /// <summary>
    /// The latest online content version of a content key (068's solution upgrade asks for it):
    /// LatestOnlineContentProvider over the online content service (the host, mocked).
    /// </summary>
    public class OnlineContentTests
    {
        /// <summary>
        /// Builds one metadata row: a content key with its latest version string and that version's
        /// approval status.
        /// </summary>
        private static ContentWithLatestVersionMetadata Content(string key, string version, ContentVersionApprovalStatus status) =>
            new()
            {
                ContentMetadata = new ContentMetadata { ContentKey = key },
                LatestVersionMetadata = new ContentVersionMetadata { Version = version, ApprovalStatus = status }
            };

        [Fact]
        public async Task OnlyApprovedVersionsCountUnlessTestingVersionsAreAsked()
        {
            // Sales has an approved 1.5 and a testing 2.0, so the status filter decides which one
            // wins; the Finance row must be skipped by the key match.
            var service = Mock.Of<IOnlineContentWebService>(s => s.ContentMetadata() == Task.FromResult(new List<ContentWithLatestVersionMetadata>
            {
                Content("Sales", "1.5", ContentVersionApprovalStatus.Approved),
                Content("Sales", "2.0", ContentVersionApprovalStatus.Testing),
                Content("Finance", "9.0", ContentVersionApprovalStatus.Approved)
            }));
            var shared = new Mock<ICacheManager>();
            var provider = new LatestOnlineContentProvider(service, Mock.Of<ICacheProvider>(c => c.Shared == shared.Object));

            var released = (await provider.ContentVersionId("Sales", ContentStatus.ReleasedOnly)).Value;
            var testing = (await provider.ContentVersionId("Sales", ContentStatus.TestingOrReleased)).Value;
            // No row has the key Budget, so even the widest status filter gives a result without a
            // value.
            var missing = await provider.ContentVersionId("Budget", ContentStatus.TestingOrReleased);

            // Version strings come back parsed, so "1.5" becomes Version(1, 5) alongside the key
            // as Id.
            Assert.Equal(("Sales", new Version(1, 5)), (released.Id, released.Version));
            Assert.Equal(new Version(2, 0), testing.Version);
            Assert.False(missing.HasValue);
            shared.Verify(c => c.Remove(CacheDependencies.OnlineContentKey), Times.Exactly(3));
        }
    }
}
