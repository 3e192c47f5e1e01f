using System;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.DataSourceProcess;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class LazyDataSourcePackageNameProviderTests
    {
        // The first lookup of a package fails (the feed was briefly out of reach); the next lookup of that package
        // asks the feed again and gets its name.
        [Fact]
        public async Task A_failed_lookup_is_not_handed_to_later_callers()
        {
            var id = new DataSourcePackageId("Connector");
            var name = new DataSourcePackageName(id, new global::NuGet.SemanticVersion("1.0.0"));
            var inner = new Mock<IDataSourcePackageNameProvider>();
            inner.SetupSequence(p => p.GetLatest(id, It.IsAny<CancellationToken>()))
                 .Returns(Task.FromException<DataSourcePackageName>(new TimeoutException()))
                 .Returns(Task.FromResult(name));
            var provider = new LazyDataSourcePackageNameProvider(inner.Object);

            await Assert.ThrowsAsync<TimeoutException>(() => provider.GetLatest(id, CancellationToken.None));

            Assert.Same(name, await provider.GetLatest(id, CancellationToken.None));
        }
    }
}
