/*
 * Checks that an old viewer link or mobile link for a resource whose path can no longer be built
 * redirects to Home/Index without a resource path.
 */
using System;
using System.Web.Mvc;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controllers;
using Moq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class LegacyPathsControllerTests
    {
        [Fact]
        public void AnOldLinkToAResourceThatNoLongerExistsRedirectsToTheHomePage()
        {
            var deletedId = Guid.NewGuid();
            // The path factory returns null for the missing ID, which is the case the controller
            // must handle. Every other dependency is a bare mock.
            var controller = new LegacyPathsController(
                Mock.Of<IRequest>(),
                Mock.Of<IOrganizationResourcePathFactory>(f => f.Build(deletedId) == null),
                Mock.Of<IOrganizationSource>(),
                Mock.Of<IOrganizationScopedProfile>(),
                Mock.Of<IResourcePathEncoder>());

            // The foreach variable's type makes each action result cast to RedirectToRouteResult,
            // so a different result type throws InvalidCastException and fails the test.
            foreach (RedirectToRouteResult redirect in new[] { controller.Viewer(ResourcePath.Empty, deletedId), controller.MobileIndex(deletedId) })
            {
                Assert.Equal("Index", redirect.RouteValues["action"]);
                Assert.Equal("Home", redirect.RouteValues["controller"]);
                // The redirect must not carry a resourcePath route value, so the home page opens
                // with no resource selected.
                Assert.False(redirect.RouteValues.ContainsKey("resourcePath"));
            }
        }
    }
}
