/*
 * Record-based tree node that pairs a Resource with its child nodes for use as an ITreeNode.
 */
using System.Collections.Generic;
using Pelvazo.Collections.Trees;

namespace GarmeFen.Core.Resources.History;

public record HistoricalResourceNode(
        Resource Resource,
        IEnumerable<HistoricalResourceNode> Children
    )
    : ITreeNode<HistoricalResourceNode>;
