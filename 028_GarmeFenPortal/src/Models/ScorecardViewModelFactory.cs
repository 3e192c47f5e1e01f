/*
 * Turns a tree of scorecard result nodes into nested item view models, starting from the root
 * nodes and recursing through each node's children.
 */
using System.Linq;
using GarmeFen.Portal.Models.Scorecard;
using GarmeFen.Resources.Scorecards;
using Pelvazo.Collections.Trees;

namespace GarmeFen.Portal.Models;

public class ScorecardViewModelFactory(IScorecardItemViewModelFactory itemFactory)
    : IScorecardViewModelFactory
{
    private IScorecardItemViewModelFactory _itemFactory = itemFactory;

    public ScorecardViewModel Create(ITree<IScorecardResultNode> nodes) =>
        new() { ScorecardItems = nodes.RootNodes.Select(CreateItem) };

    private ScorecardItemViewModel CreateItem(IScorecardResultNode node)
    {
        var item = _itemFactory.Create(node);
        // Select is deferred, so each enumeration of Children builds fresh items.
        item.Children = node.Children.Select(CreateItem);
        return item;
    }
}
