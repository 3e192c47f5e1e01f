/*
 * SecureResourceProvider sits between a resource provider and the security service and filters by
 * CanOpen for the given principal. A direct lookup of a closed resource returns null, a descendant
 * search drops it, and the tags come only from descendants the principal may open.
 */
using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Moq;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ResourceRepositoryTests
    {
        [Fact]
        public void SecureProviderLeavesOutWhatThePrincipalMayNotOpen()
        {
            var open = new ResourceProperties { Id = Guid.NewGuid(), TagList = new[] { "Sales" } };
            var closed = new ResourceProperties { Id = Guid.NewGuid(), TagList = new[] { "Secret" } };
            var parent = Guid.NewGuid();
            var principal = new SecurityPrincipal();
            var resources = new Mock<IResourceProvider>();
            // The closed resource exists in the underlying provider, so the null below comes from
            // the security check.
            resources.Setup(r => r.GetResourceProperties(closed.Id)).Returns(closed);
            resources.Setup(r => r.SearchDescendantResourceProperties(parent)).Returns(new[] { open, closed });
            var security = new Mock<ISecurityService>();
            security.Setup(s => s.CanOpen(open, principal)).Returns(true);
            var provider = new SecureResourceProvider(resources.Object, security.Object);

            Assert.Null(provider.GetResourceProperties(closed.Id, principal));
            Assert.Equal(new[] { open }, provider.SearchDescendantResourceProperties(parent, principal));
            // Only the open descendant's "Sales" tag is kept, and "Secret" is dropped with the
            // closed resource.
            Assert.Equal(new[] { "Sales" }, provider.ResourceTags(parent, principal));
        }
    }
}
