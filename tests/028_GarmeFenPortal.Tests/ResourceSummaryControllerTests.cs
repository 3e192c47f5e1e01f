/*
 * ResourceSummaryController writes into a ResourceSummaryViewState. Setting the "from" side and
 * then swapping leaves that resource on the "to" side and the empty summary on the "from" side.
 */
using System;
using GarmeFen.Portal.Controllers;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ResourceSummaryControllerTests
    {
        [Fact]
        public void SwapExchangesTheSidesSetInViewState()
        {
            var viewState = new ResourceSummaryViewState(ViewStateKey.Generate(), new EmptyResourceSummary(), new EmptyResourceSummary());
            // Null is passed for the four other dependencies, since only the view state is
            // exercised.
            var controller = new ResourceSummaryController(viewState, null, null, null, null);
            var id = Guid.NewGuid();

            controller.SetFromResource(id);
            controller.Swap();

            Assert.IsType<EmptyResourceSummary>(viewState.From);
            // After the swap, the persisted summary holding the id has moved to the "to" side.
            Assert.Equal(id, Assert.IsType<PersistedResourceSummary>(viewState.To).ResourceId);
        }
    }
}
