namespace GarmeFen.Resources.CellSets;

using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections.Trees;
using Pelvazo.Exceptions;

/// <summary>A tree of cell set nodes built from the given root nodes.</summary>
public class CellSetTree : ICellSetTree, ITree<ICellSetNode>
{
	public CellSetTree(IEnumerable<ICellSetNode> rootNodes)
	{
		// The root sequence is copied once here, so later changes to the caller's sequence do not
		// affect the tree and it is not re-enumerated.
		RootNodes = rootNodes.ToList();
	}

	public IEnumerable<ICellSetNode> RootNodes { get; }

	public bool IsTimeOnly()
	{
		var nodes = this.PreOrderTree();
		// An empty tree is not time-only; otherwise every node in pre-order must carry a date.
		return nodes.Any() && nodes.All(n => n.Date != null);
	}
}
