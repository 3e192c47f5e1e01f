/*
 * Drives ScorecardController drop handling on a scorecard kept in a static state pocket. A group
 * tab dropped on another group's body becomes that group's child, and a bin drop of the root is
 * refused with an error action. The controller finds its resource through the pocket key, so the
 * pocket must hold the reference before the controller is built. FakeInjection is overridden with
 * recursive Moq defaults for whatever the controller injects.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Scorecards;
using GarmeFen.Resources.Themes;
using Moq;
using Pelvazo.Collections.Trees;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // The scorecard designer's items placeholder (the Web Forms ScorecardController over the view's state pocket): a
    // tab dropped on a group's tab moves that item under the group; the root tab can't go to the bin.
    [Collection("PortalStatics")]
    public class ScorecardControllerTests : WebFormsSessionTests
    {
        [Fact]
        public void A_tab_dropped_on_a_group_moves_under_it_and_the_root_stays()
        {
            var scorecard = new CompositeKpi("Sales");
            var root = scorecard.ItemTree.Root;
            // Two sibling groups under the root; south is the one that will be moved under north.
            var north = root.AddChild(new NTreeNode<ScorecardItemNodeInfo>(new ScorecardItemNodeInfo(ScorecardNodeType.Group)));
            var south = root.AddChild(new NTreeNode<ScorecardItemNodeInfo>(new ScorecardItemNodeInfo(ScorecardNodeType.Group)));
            // A fresh key, so pockets left by other tests can't collide with this one.
            var key = Guid.NewGuid().ToString();
            StaticStatePocketProvider.GetOrCreate(key)[ResourceSessionExtensions.ResourceReferenceSessionKey] = new MemoryResourceReference(scorecard);

            using (FakeInjection.Override(new Mock<IFakeInjector> { DefaultValue = DefaultValue.Mock }.Object))
            {
                var controller = new ScorecardController(key, "scorecardView");

                controller.Drop(new TabDropInfo
                {
                    Source = TabDropSource.Tab, SourceIds = new[] { south.NodeValue.Id },
                    TargetType = TabDropTarget.Tab, TargetTabIds = new[] { north.NodeValue.Id }, TargetTabLocation = TabTargetLocation.Body
                });
                // No Source is set, only the root's id. The result is the list of client actions
                // sent back.
                var refused = controller.BinDrop(new TabDropInfo { SourceIds = new[] { root.NodeValue.Id } });

                Assert.Same(north, south.Parent);
                // The root keeps north alone, because south moved rather than being copied.
                Assert.Equal(new[] { north }, root.Children);
                Assert.Contains(refused, action => action.Key == ClientAction.DisplayErrorAction);
                // A controller found by the same key sees the very same scorecard instance, so the
                // drops changed it in place.
                Assert.Same(scorecard, ((ScorecardController)Controller.FromStatePocketKey(key)).ResourceInstance);
            }
        }
    }
}
