using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Shared;

/// <summary>
/// Summarises a nested clause group of a filter, relationship or source filter: the group's
/// logical operator as caption over its children in order, each clause through the caller's
/// clause summary and each nested group the same way.
/// </summary>
[SingleInstance]
public class ClauseFilterNodeSummaryProvider
{
    public ISummaryNode Summarize<TLeaf>(IMutableClauseGroup<TLeaf> group, Func<TLeaf, ISummaryNode> clauseNode)
        => new PropertyNode(group.LogicalOperator.GetLocalized(),
            new ListNode(group.Children.Select(child => child.Match(clauseNode, nested => Summarize(nested, clauseNode))).ToList(), true));

    /// <summary>The same for a clause group held as state (relationship conditions).</summary>
    public ISummaryNode Summarize<TLeaf>(IClauseGroupState<TLeaf> group, Func<TLeaf, ISummaryNode> clauseNode)
        where TLeaf : IClauseNodeState<TLeaf>
        => new PropertyNode(group.LogicalOperator.GetLocalized(),
            new ListNode(group.Children.Select(child => child.Match(clauseNode, nested => Summarize(nested, clauseNode))).ToList(), true));
}
