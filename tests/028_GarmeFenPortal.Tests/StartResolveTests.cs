/*
 * Checks that ResourcePathFactory builds a relative path between two resources and resolves it
 * back to the same path. The mocked encoder just joins segments with slashes, so the escaped and
 * unescaped forms match and the expected value can be plain text.
 */
using GarmeFen.Core.Resources;
using Moq;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class StartResolveTests
    {
        [Fact]
        public void RelativePathGoesFromTheResourcesFolderAndResolvesBack()
        {
            var encoder = Mock.Of<IResourcePathEncoder>();
            Mock.Get(encoder).Setup(e => e.EscapePath(It.IsAny<System.Collections.Generic.IReadOnlyCollection<string>>()))
                .Returns((System.Collections.Generic.IReadOnlyCollection<string> p) => string.Join("/", p));
            var factory = new ResourcePathFactory(encoder, Mock.Of<GarmeFen.Core.Persistence.IResourceProvider>());
            var dashboard = factory.Create(new[] { "Org", "Sales", "Dashboard" });
            var report = factory.Create(new[] { "Org", "Shared", "Reports", "Report" });

            // From the dashboard's folder Org/Sales, one step up reaches the shared Org, and then
            // the report's remaining segments Shared/Reports/Report follow.
            var relative = factory.CreateRelativePath(dashboard, report);

            Assert.Equal("../Shared/Reports/Report", relative.UnescapedPath);
            Assert.Equal(report, factory.ResolveRelativePath(dashboard, relative));
        }
    }
}
